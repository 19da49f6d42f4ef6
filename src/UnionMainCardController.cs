/*
 * Places one card on an elliptical carousel path. The owner calls InitParams with the rotation
 * controller, the ellipse radii, and (max, mid, min) triples for alpha and scale. It then calls
 * UpdateState with the card's place around the loop as a fraction from 0 to 1. UpdateState
 * computes the point on the ellipse, the interpolated alpha and scale, the sprite depths and the
 * side-light widths, and writes them to the transform and sprites. Press and drag events on the
 * card are forwarded to the rotation controller. InitVfxParams measures the side-light sprites
 * once, from Start or InitParams, whichever runs first.
 */
using UnityEngine;

public class UnionMainCardController : MonoBehaviour
{
	public UISprite CardSprite;
	public UISprite LightVfxLeftSprite;
	public UISprite LightVfxMiddleSprite;
	public UISprite LightVfxRightSprite;

#region Private
	/// <summary>
	/// Multiplies the vertical offset before it becomes local y.
	/// </summary>
	private float fixed_y_coff;
	
	// 卡片尺寸
	private float half_width;
	/// <summary>
	/// half_height is the ellipse radius for the vertical offset; half_width, above, is the radius
	/// for local x.
	/// </summary>
	private float half_height;
	/// <summary>
	/// The z distance added per render order step.
	/// </summary>
	private float half_z;
	
	// UI数值
	private float card_alpha_max;
	/// <summary>
	/// Each triple maps to _delta: max at 0, mid at 0.25 and 0.75, and min at 0.5.
	/// </summary>
	private float card_alpha_mid;
	private float card_alpha_min;
	private float light_alpha_max;
	private float light_alpha_mid;
	private float light_alpha_min = 0f;
	private float card_max;
	private float card_mid;
	private float card_min;
	private float vfx_max;
	private float vfx_mid;
	private float vfx_min;
	
	// VFX参数
	private bool vfx_init = false;
	/// <summary>
	/// Rounded pixel sizes of the side-light sprites, used as their base local scale.
	/// </summary>
	private float vfx_left_x;
	private float vfx_left_y;
	private float vfx_right_x;
	private float vfx_right_y;
	public Vector3 vfx_left = new Vector3(177f, 195f, 1f);
	public Vector3 vfx_right = new Vector3(173f, 215f, 1f);
	
	/// <summary>
	/// Stays null until InitParams runs, and press and drag input is dropped while it is null.
	/// </summary>
	private UnionMainCardRotation rotation_controller;
	
	private float time_elapsed = 0f;
#endregion
	
	private void Start()
	{
		InitVfxParams();
	}
	
	/// <summary>
	/// Converts each sprite's outer UV rect into texture pixels, multiplies by the atlas pixelSize
	/// and rounds. For example, a 64x128 region at pixelSize 1 gives 64 and 128. The vfx_init flag
	/// makes later calls do nothing.
	/// </summary>
	private void InitVfxParams()
	{
		if(vfx_init)
		{
			return;
		}
		
		Rect uv_rect;
		float pixel_size;

		uv_rect = NGUIMath.ConvertToPixels(LightVfxLeftSprite.outerUV, LightVfxLeftSprite.mainTexture.width, LightVfxLeftSprite.mainTexture.height, true);
		pixel_size = LightVfxLeftSprite.atlas.pixelSize;
		vfx_left_x = Mathf.RoundToInt(uv_rect.width * pixel_size);
		vfx_left_y = Mathf.RoundToInt(uv_rect.height * pixel_size);
		
		uv_rect = NGUIMath.ConvertToPixels(LightVfxRightSprite.outerUV, LightVfxRightSprite.mainTexture.width, LightVfxRightSprite.mainTexture.height, true);
		pixel_size = LightVfxRightSprite.atlas.pixelSize;
		vfx_right_x = Mathf.RoundToInt(uv_rect.width * pixel_size);
		vfx_right_y = Mathf.RoundToInt(uv_rect.height * pixel_size);
		
		vfx_init = true;
	}
	
	private void UnitTest()
	{
	}

	private void Update()
	{
	}

	private void OnPress(bool pressed)
	{
		if (rotation_controller != null)
		{
			rotation_controller.OnPress(pressed);
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (rotation_controller != null)
		{
			rotation_controller.OnDrag(delta);
		}
	}
	
	public void InitParams
	(
		UnionMainCardRotation _rotation,
		float _fixed_y_coff,
		Vector3 _half_params,
		Vector3 _card_alpha_params,
		Vector3 _light_alpha_params,
		Vector3 _card_params,
		Vector3 _vfx_params
	)
	{
		rotation_controller = _rotation;
		fixed_y_coff = _fixed_y_coff;
		half_width = _half_params[0];
		half_height = _half_params[1];
		half_z = _half_params[2];
		
		card_alpha_max = _card_alpha_params[0];
		card_alpha_mid = _card_alpha_params[1];
		card_alpha_min = _card_alpha_params[2];
		light_alpha_max = _light_alpha_params[0];
		light_alpha_mid = _light_alpha_params[1];
		light_alpha_min = _light_alpha_params[2];
		card_max = _card_params[0];
		card_mid = _card_params[1];
		card_min = _card_params[2];
		vfx_max = _vfx_params[0];
		vfx_mid = _vfx_params[1];
		vfx_min = _vfx_params[2];
		
		InitVfxParams();
	}
	
	public void UpdateState(float _delta, int _render_order, bool _vfx_l_show, bool _vfx_m_show, bool _vfx_r_show)
	{
		// After the clamp, 1 is folded to 0, so a full turn lands on the same start pose as 0.
		_delta = Mathf.Clamp01(_delta);
		if(_delta == 1f)
		{
			_delta = 0f;
		}
		
		float card_alpha = 0f;
		float light_alpha = 0f;
		// The angle in radians, from 0 to 2π, measured around the ellipse.
		float angle = _delta * Mathf.PI * 2f;
		float offset_z = 0f;
		float offset_x = 0f;
		float vfx_lr_scale = 1f;
		float card_scale = 1f;

		// Each quarter lerps its triples with t = (delta - quarter start) / 0.25. For example,
		// delta 0.1 gives t 0.4, so card_alpha = max + 0.4 × (mid - max).
		if(_delta <= 0.25f)			// 0f ~ 0.25f
		{
			card_alpha = Mathf.Lerp(card_alpha_max, card_alpha_mid, _delta / 0.25f);
			light_alpha = Mathf.Lerp(light_alpha_max, light_alpha_mid, _delta / 0.25f);
			vfx_lr_scale = Mathf.Lerp(vfx_max, vfx_mid, _delta / 0.25f);
			card_scale = Mathf.Lerp(card_max, card_mid, _delta / 0.25f);

			// The exact quarter points are set directly, because tan is zero or unbounded there.
			if(_delta == 0f)
			{
				offset_z = 0f;
				offset_x = -half_height;
			}
			else if(_delta == 0.25f)
			{
				offset_z = -half_width;
				offset_x = 0f;
			}
			else
			{
				// Solves z = tan(angle)·x together with x²/half_height² + z²/half_width² = 1. For
				// example, with angle π/4 and both radii 100, x = z = 70.7. Both are then negated,
				// giving (-70.7, -70.7).
				offset_x = Mathf.Sqrt(
					1f / (
						  Mathf.Pow(Mathf.Tan(angle) / half_width, 2f) 
						+ Mathf.Pow(1 / half_height, 2f)
						)
					);
				offset_z = Mathf.Tan(angle) * offset_x;
				offset_x = -offset_x;
				offset_z = -offset_z;
			}
		}
		else if(_delta <= 0.5f) 		// 0.25f ~ 0.5f
		{
			card_alpha = Mathf.Lerp(card_alpha_mid, card_alpha_min, (_delta - 0.25f) / 0.25f);
			light_alpha = Mathf.Lerp(light_alpha_mid, light_alpha_min, (_delta - 0.25f) / 0.25f);
			vfx_lr_scale = Mathf.Lerp(vfx_mid, vfx_min, (_delta - 0.25f) / 0.25f);
			card_scale = Mathf.Lerp(card_mid, card_min, (_delta - 0.25f) / 0.25f);
			
			if(_delta == 0.5f)
			{
				offset_z = 0f;
				offset_x = half_height;
			}
			else
			{
				// Shifting back by a quarter turn keeps the angle inside the open interval, and
				// using the cotangent swaps the axis roles. The result keeps x positive and
				// negates z.
				angle -= (Mathf.PI / 2f);
				offset_x = Mathf.Sqrt(
					  1 / (
						  Mathf.Pow(1f / Mathf.Tan(angle) / half_width, 2f) 
						+ Mathf.Pow(1 / half_height, 2f)
						)
					);
				offset_z = offset_x / Mathf.Tan(angle);
				offset_x = offset_x;
				offset_z = -offset_z;
			}
		}
		else if(_delta <= 0.75f)		// 0.5f ~ 0.75f
		{
			card_alpha = Mathf.Lerp(card_alpha_min, card_alpha_mid, (_delta - 0.5f) / 0.25f);
			light_alpha = Mathf.Lerp(light_alpha_min, light_alpha_mid, (_delta - 0.5f) / 0.25f);
			vfx_lr_scale = Mathf.Lerp(vfx_min, vfx_mid, (_delta - 0.5f) / 0.25f);
			card_scale = Mathf.Lerp(card_min, card_mid, (_delta - 0.5f) / 0.25f);

			if(_delta == 0.75f)
			{
				offset_z = half_width;
				offset_x = 0f;
			}
			else
			{
				// Shifting by π repeats the first quarter's formula, and here both x and z stay
				// positive.
				angle -= Mathf.PI;
				offset_x = Mathf.Sqrt(
					  1 / (
						  Mathf.Pow(Mathf.Tan(angle) / half_width, 2f) 
						+ Mathf.Pow(1 / half_height, 2f)
						)
					);
				offset_z = Mathf.Tan(angle) * offset_x;
				offset_x = offset_x;
				offset_z = offset_z;
			}
		}
		else if(_delta <= 1f)		// 0.75f ~ 1f
		{
			card_alpha = Mathf.Lerp(card_alpha_mid, card_alpha_max, (_delta - 0.75f) / 0.25f);
			light_alpha = Mathf.Lerp(light_alpha_mid, light_alpha_max, (_delta - 0.75f) / 0.25f);
			vfx_lr_scale = Mathf.Lerp(vfx_mid, vfx_max, (_delta - 0.75f) / 0.25f);
			card_scale = Mathf.Lerp(card_mid, card_max, (_delta - 0.75f) / 0.25f);

			if(_delta == 1f)
			{
				offset_z = 0f;
				offset_x = -half_height;
			}
			else
			{
				// Shifting by three quarters with the cotangent negates x and keeps z positive,
				// closing the loop back toward the start pose.
				angle -= (Mathf.PI * 3f / 2f);
				offset_x = Mathf.Sqrt(
					  1 / (
						  Mathf.Pow(1f / Mathf.Tan(angle) / half_width, 2f) 
						+ Mathf.Pow(1 / half_height, 2f)
						)
					);
				offset_z = offset_x / Mathf.Tan(angle);
				offset_x = -offset_x;
				offset_z = offset_z;
			}
		}
		
		// The lerp only moves between the configured values, so the clamp keeps the alpha in 0 to
		// 1 whatever the configuration holds.
		card_alpha = Mathf.Clamp01(card_alpha);
		light_alpha = Mathf.Clamp01(light_alpha);
		CardSprite.alpha = card_alpha;
		LightVfxLeftSprite.alpha = light_alpha;
		LightVfxMiddleSprite.alpha = light_alpha;
		LightVfxRightSprite.alpha = light_alpha;
		
		// Each render order owns a band of five depths. The card at +4 draws over the middle light
		// at +3, which draws over the side lights at +2. For example, order 3 gives 19, 18 and 17.
		CardSprite.depth = _render_order * 5 + 4;
		LightVfxLeftSprite.depth = _render_order * 5 + 2;
		LightVfxMiddleSprite.depth = _render_order * 5 + 3;
		LightVfxRightSprite.depth = _render_order * 5 + 2;
		LightVfxLeftSprite.enabled = _vfx_l_show;
		LightVfxMiddleSprite.enabled = _vfx_m_show;
		LightVfxRightSprite.enabled = _vfx_r_show;
		
		// offset_z becomes local x, and the scaled offset_x becomes y. Z steps back by render
		// order; for example, order 2 with half_z 10 gives z = -20.
		gameObject.transform.localPosition = new Vector3(offset_z, offset_x * fixed_y_coff, -_render_order * half_z);
		gameObject.transform.localScale = new Vector3(card_scale, card_scale, card_scale);

		// The side lights stretch only in width by vfx_lr_scale, and their height stays at the
		// measured pixel height.
		LightVfxLeftSprite.gameObject.transform.localScale = new Vector3(vfx_left_x * vfx_lr_scale, vfx_left_y, 1f);
		LightVfxRightSprite.gameObject.transform.localScale = new Vector3(vfx_right_x * vfx_lr_scale, vfx_right_y, 1f);

		return;
	}
}

/*
 * Fills the fixed screen area with looping background particles. Start splits the area into a grid
 * of about TotalNum square cells and gives each child MeltaniaParticle a random setup.
 * RandomParticle is also each particle's end callback, so a finished particle is re-randomized and
 * restarted.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeltaniaParticleSystem : MonoBehaviour
{
	public GameObject Particles;
	public int TotalNum = 100;

	private float mCubeSize;
	private int mNumX;
	private int mNumY;

	private List<MeltaniaParticle> mParticleList = new List<MeltaniaParticle>();
	private List<Color> mColorPool = new List<Color>();
	private List<string> mSpritePool = new List<string>();

	// Use this for initialization
	void Awake()
	{

	}

	void Start()
	{
		// Cell side is the square root of the area per particle: a 960 by 640 area with 100
		// particles gives about 78.4, which makes a 12 by 8 grid.
		mCubeSize = Mathf.Sqrt(GameCore.Config.FixedWidth * GameCore.Config.FixedHeight / TotalNum);

		mNumX = Mathf.FloorToInt(GameCore.Config.FixedWidth / mCubeSize);
		mNumY = Mathf.FloorToInt(GameCore.Config.FixedHeight / mCubeSize);

		// init select pool
		mColorPool.Add(new Color(1f, 1f, 1f));
		mColorPool.Add(new Color(0f, 0.9490196f, 1f));
		mColorPool.Add(new Color(227f/255f, 174f/255f, 177f/255f));

		mSpritePool.Add("particle_p1");
		mSpritePool.Add("particle_p2");
		mSpritePool.Add("particle_p3");

		// Particles are indexed in child order, and the index chooses the grid cell in
		// RandomParticle.
		MeltaniaParticle[] nps = Particles.transform.GetComponentsInChildren<MeltaniaParticle>();
		int lp = 0;
		foreach (MeltaniaParticle np in nps)
		{
			np.Index = lp;
			mParticleList.Add(np);
			RandomParticle(np);
			lp++;
		}
	}

	void RandomParticle(MeltaniaParticle _np)
	{
		float delay_time = Random.Range(0.0f, 5.0f);
		float life_time = Random.Range(5.0f, 10.0f);

		string sprite_name = mSpritePool[Random.Range(0, mSpritePool.Count)];
		List<Vector3> param_vec = new List<Vector3>();
		List<float> param_time = new List<float>(); 
		List<Color> param_color = new List<Color>();

		Vector3 pos_from;
		// Indexes inside the grid start near their cell: index 13 on a 12-wide grid is column 1,
		// row 1, so x spans -W/2 to -W/2 plus one cell and y lies 2 to 3 cells below H/2. Other
		// indexes start anywhere on screen.
		if(_np.Index < mNumX * mNumY)
		{
			pos_from = new Vector3(
				Random.Range(mCubeSize * ((_np.Index % mNumX) - 1) - GameCore.Config.FixedWidth / 2f, mCubeSize * ((_np.Index % mNumX) - 1) + mCubeSize - GameCore.Config.FixedWidth / 2f),
				Random.Range(-mCubeSize * ((_np.Index / mNumX) + 1) + GameCore.Config.FixedHeight / 2f, -mCubeSize * ((_np.Index / mNumX) + 1) - mCubeSize + GameCore.Config.FixedHeight / 2f),
				1);
		}
		else
		{
			pos_from = new Vector3(
				Random.Range(-GameCore.Config.FixedWidth / 2f, GameCore.Config.FixedWidth / 2f),
				Random.Range(-GameCore.Config.FixedHeight / 2f, GameCore.Config.FixedHeight / 2f),
				1);
		}

		param_vec.Add(pos_from);
		// The end position moves 0.5 to 1.5 cells in x and 1 to 1.5 cells in y from the start.
		param_vec.Add(pos_from + new Vector3(mCubeSize * Random.Range(0.5f, 1.5f), mCubeSize * Random.Range(1.0f, 1.5f), 0));
		param_time.Add(life_time);

		param_vec.Add(new Vector3(0, 0, Random.Range(0.0f, 90.0f)));
		param_vec.Add(new Vector3(0, 0, Random.Range(0.0f, 500.0f) + param_vec[2].z));
		param_time.Add(life_time);
		param_vec.Add(new Vector3(Random.Range(0.2f, 0.3f), 1, 1));
		param_vec.Add(new Vector3(param_vec[4].x + Random.Range(0.1f, 0.4f), 1, 1));
		param_time.Add(life_time);

		// Color goes from black to half of a random pool color at mid-life and back to black.
		param_color.Add(Color.black);
		param_color.Add(mColorPool[Random.Range(0, mColorPool.Count)]/2);
		param_time.Add(life_time/2);

		_np.SetInfo(delay_time, life_time, sprite_name, param_vec, param_time, param_color, RandomParticle);
		_np.Active = true;
	}
}

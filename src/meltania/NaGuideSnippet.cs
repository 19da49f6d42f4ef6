/*
 * Supplies fixed screen layouts for the guide. Each named target is a Snippet that pairs an arrow
 * (position, pointing direction, alignment) with a masker region (position, size, alignment). One
 * shared NaGuideSnippet is reached through Instance. Most target properties build their Snippet on
 * first read and return that same object afterward, so edits to its public fields carry over to
 * later reads. SksButton instead builds a new Snippet from the SKS_* static values on every read,
 * and some positions are shifted by half of Config.FixedWidth or Config.FixedHeight to anchor them
 * near a screen edge.
 */
using UnityEngine;
using GameCore;

namespace meltania
{
	public class NaGuideSnippet
	{
		/// <summary>
		/// Set on the first read of Instance and returned from then on; the private constructor
		/// leaves Instance as the only way to obtain an object.
		/// </summary>
		private static NaGuideSnippet instance;

		/// <summary>
		/// Each cache field below stays null until its property is first read, and is never cleared
		/// in this class.
		/// </summary>
		private Snippet legendMatch;
		private Snippet rankMatch;
		private Snippet allMatch;
		private Snippet menuButton;
		private Snippet achievementButton;
		private Snippet achieveCataThreeButton;
		private Snippet achieveItemOneButton;
		private Snippet achieveClaimButton;
		private Snippet itemGroupInfoRightButton;
		private Snippet selectCardButton;
		private Snippet confirmCardButton;
		private Snippet lineUpButton;
		private Snippet sksButton;
		/// <summary>
		/// X1/Y1 place the arrow, while X2/Y2 and the SIZE pair place the masker. With these values
		/// the masker spans y -184.5 to -31.5, so the arrow at -25 sits 6.5 above its top edge.
		/// </summary>
		private static float SKS_X1 = 237f;
		private static float SKS_Y1 = -25f;
		private static float SKS_X2 = 237f;
		private static float SKS_Y2 = -108f;
		private static float SKS_SIZE_X = 241f;
		private static float SKS_SIZE_Y = 153f;
		private static NaGuideArrower.Dir SKS_DIR = NaGuideArrower.Dir.BOTTOM;
		/// <summary>
		/// Has no initializer, so it holds the enum's default value; SksButton passes it to both
		/// the arrow and the masker so the two share one alignment.
		/// </summary>
		private static NaGuideAli SKS_Ali;
		private Snippet backButton;
		private Snippet growthButton;
		private Snippet manageButton;
		private Snippet trainButton;
		private Snippet rankUpButton;
		private Snippet evolutionButton;
		private Snippet developButton;
		private Snippet coachButton;
		private Snippet talentButton;
		private Snippet teamSkillButton;
		private Snippet shopSelectionButton;
		private Snippet activityButton;
		private Snippet draftButton;
		private Snippet draftEpicButton;
		private Snippet startDraftButton;

		private NaGuideSnippet()
		{
		}

		public static NaGuideSnippet Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new NaGuideSnippet();
				}
				return instance;
			}
		}

		public Snippet LegendMatch
		{
			get
			{		
				// Built once and cached. Reading pos as the region's centre, the 160-high masker
				// at y 155 spans 75 to 235, so the downward arrow at 235 lands on its top edge.
				if (legendMatch == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(-265f, 235f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(-265, 155), new Vector2(350, 160));
					legendMatch = new Snippet(a, b);
				}

				return legendMatch;
			}
		}

		public Snippet RankMatch
		{
			get
			{		
				if (rankMatch == null)
				{
					// Same shape as LegendMatch, moved from x -265 to x 165, so the two targets
					// sit side by side at the same height.
					ArrowShow a = new ArrowShow(new Vector2(165f, 235f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(165, 155), new Vector2(350, 160));
					rankMatch = new Snippet(a, b);
				}

				return rankMatch;
			}
		}

		public Snippet AllMatch
		{
			get
			{
				if (allMatch == null)
				{
					// The 100-high masker at y -150 spans -200 to -100, putting the arrow at y
					// -100 on its top edge.
					ArrowShow a = new ArrowShow(new Vector2(-84f, -100f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(-84, -150), new Vector2(160, 100));
					allMatch = new Snippet(a, b);
				}

				return allMatch;
			}
		}

		public Snippet MenuButton
		{
			get
			{
				if (menuButton == null)
				{
					// The x values are offsets from the right edge. For example, if FixedWidth
					// were 960, the arrow would sit at 360 and the 100-wide masker at 420,
					// spanning 370 to 470. The right-pointing arrow then sits 10 units left of the
					// masker.
					ArrowShow a = new ArrowShow(new Vector2(-120f + Config.FixedWidth / 2f, -40f + Config.FixedHeight / 2f), NaGuideArrower.Dir.RIGHT);
					MaskerShow b = new MaskerShow(new Vector2(-60f + Config.FixedWidth / 2f, -40f + Config.FixedHeight / 2f), new Vector2(100, 56));
					menuButton = new Snippet(a, b);
				}

				return menuButton;
			}
		}

		public Snippet AchievementButton
		{
			get
			{
				if (achievementButton == null)
				{
					// -310 and -60 combine to 370 below the top edge. The horizontal layout
					// matches MenuButton, but the masker is 76 high instead of 56.
					ArrowShow a = new ArrowShow(new Vector2(-120f + Config.FixedWidth / 2f, -310f + Config.FixedHeight / 2f - 60f), NaGuideArrower.Dir.RIGHT);
					MaskerShow b = new MaskerShow(new Vector2(-60f + Config.FixedWidth / 2f, -310f + Config.FixedHeight / 2f - 60f), new Vector2(100, 76));
					achievementButton = new Snippet(a, b);
				}

				return achievementButton;
			}
		}

		public Snippet AchieveCataThreeButton
		{
			get
			{
				if (achieveCataThreeButton == null)
				{
					// The 56-high masker at y 200 has its top at 228, so the arrow at 250 sits 22
					// above it.
					ArrowShow a = new ArrowShow(new Vector2(70f, 250f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(70f, 200f), new Vector2(100, 56));
					achieveCataThreeButton = new Snippet(a, b);
				}

				return achieveCataThreeButton;
			}
		}

		public Snippet AchieveItemOneButton
		{
			get
			{
				if (achieveItemOneButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(-360f, 200f), NaGuideArrower.Dir.BOTTOM);
					// The arrow is 10 units to the right of the masker centre. It sits 65 above
					// the masker's top at 135.
					MaskerShow b = new MaskerShow(new Vector2(-370f, 60f), new Vector2(180, 150));
					achieveItemOneButton = new Snippet(a, b);
				}

				return achieveItemOneButton;
			}
		}

		public Snippet AchieveClaimButton
		{
			get
			{
				if (achieveClaimButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(280f, -150f), NaGuideArrower.Dir.BOTTOM);
					// The 60-high masker at -200 tops out at -170, 20 below the arrow at -150.
					MaskerShow b = new MaskerShow(new Vector2(280, -200), new Vector2(200, 60));
					achieveClaimButton = new Snippet(a, b);
				}

				return achieveClaimButton;
			}
		}

		public Snippet ItemGroupInfoRightButton
		{
			get
			{
				if (itemGroupInfoRightButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(140f, -140f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(140, -205), new Vector2(168, 56));
					itemGroupInfoRightButton = new Snippet(a, b);
				}

				return itemGroupInfoRightButton;
			}
		}

		public Snippet SelectCardButton
		{
			get
			{
				if (selectCardButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(-370f, 200f), NaGuideArrower.Dir.BOTTOM);
					// The 400-high masker at y 0 spans -200 to 200, so the arrow at 200 marks its
					// top edge.
					MaskerShow b = new MaskerShow(new Vector2(-370f, 0f), new Vector2(160, 400));
					selectCardButton = new Snippet(a, b);
				}

				return selectCardButton;
			}
		}

		public Snippet ConfirmCardButton
		{
			get
			{
				if (confirmCardButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(-370f, -150f), NaGuideArrower.Dir.BOTTOM);
					// The masker spans y -250 to -150, and the arrow at -150 sits on its top.
					MaskerShow b = new MaskerShow(new Vector2(-370f, -200f), new Vector2(140, 100));
					confirmCardButton = new Snippet(a, b);
				}

				return confirmCardButton;
			}
		}

		public Snippet LineUpButton
		{
			get
			{
				if (lineUpButton == null)
				{
					// Points TOP, so the arrow sits below the region: the 170-high masker at y 50
					// spans -35 to 135, 5 above the arrow at -30.
					ArrowShow a = new ArrowShow(new Vector2(0f, -30f), NaGuideArrower.Dir.TOP);
					MaskerShow b = new MaskerShow(new Vector2(0f, 50f), new Vector2(124, 170));
					lineUpButton = new Snippet(a, b);
				}

				return lineUpButton;
			}
		}

		public Snippet SksButton
		{
			get
			{
				// No null check: each read makes new ArrowShow, MaskerShow and Snippet objects
				// from the current SKS_* values.
				ArrowShow a = new ArrowShow(new Vector2(SKS_X1, SKS_Y1), SKS_DIR, SKS_Ali);
				MaskerShow b = new MaskerShow(new Vector2(SKS_X2, SKS_Y2), new Vector2(SKS_SIZE_X, SKS_SIZE_Y), SKS_Ali);
				// Replaces the previous value each time, so a Snippet returned by an earlier read
				// is a separate object and is not changed by later reads.
				sksButton = new Snippet(a, b);
				return sksButton;
			}
		}

		public Snippet BackButton
		{
			get
			{
				if (backButton == null)
				{
					// Anchored to the top-left corner with an upward arrow. The 70-high masker
					// centred 30 below the top spans from 65 below to 5 above it, and the arrow
					// sits 70 below the top.
					ArrowShow a = new ArrowShow(new Vector2(-Config.FixedWidth / 2f + 75, Config.FixedHeight / 2f - 70f), NaGuideArrower.Dir.TOP);
					MaskerShow b = new MaskerShow(new Vector2(-Config.FixedWidth / 2f + 75, Config.FixedHeight / 2f - 30f), new Vector2(130, 70));
					backButton = new Snippet(a, b);
				}

				return backButton;
			}
		}

		public Snippet GrowthButton
		{
			get
			{
				if (growthButton == null)
				{
					// The masker is half the screen wide, centred at a quarter of the width, so it
					// covers x 0 to FixedWidth/2. Vertically it spans from the bottom edge up to
					// 40 above it, and the arrow sits 60 above the bottom.
					ArrowShow a = new ArrowShow(new Vector2(Config.FixedWidth / 4f, -Config.FixedHeight / 2f + 60), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(Config.FixedWidth / 4f, -Config.FixedHeight / 2f + 20f), new Vector2(Config.FixedWidth / 2f, 40));
					growthButton = new Snippet(a, b);
				}

				return growthButton;
			}
		}

		public Snippet ManageButton
		{
			get
			{
				if (manageButton == null)
				{
					// Same geometry as GrowthButton but a separate cached object, so editing one
					// does not affect the other.
					ArrowShow a = new ArrowShow(new Vector2(Config.FixedWidth / 4f, -Config.FixedHeight / 2f + 60), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(Config.FixedWidth / 4f, -Config.FixedHeight / 2f + 20f), new Vector2(Config.FixedWidth / 2f, 40));
					manageButton = new Snippet(a, b);
				}

				return manageButton;
			}
		}

		public Snippet TrainButton
		{
			get
			{
				if (trainButton == null)
				{
					// TrainButton and RankUpButton share a 200 by 320 masker and differ only in x
					// (-320 and -80). The arrow at 160 sits on the masker's top edge.
					ArrowShow a = new ArrowShow(new Vector2(-320f, 160f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(-320f, 0f), new Vector2(200, 320));
					trainButton = new Snippet(a, b);
				}

				return trainButton;
			}
		}

		public Snippet RankUpButton
		{
			get
			{
				if (rankUpButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(-80f, 160f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(-80f, 0f), new Vector2(200, 320));
					rankUpButton = new Snippet(a, b);
				}

				return rankUpButton;
			}
		}

		public Snippet EvolutionButton
		{
			get
			{
				if (evolutionButton == null)
				{
					// EvolutionButton, DevelopButton, CoachButton, TalentButton and
					// TeamSkillButton all use this same centred layout, each with its own cached
					// object.
					ArrowShow a = new ArrowShow(new Vector2(0f, 160f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(0f, 0f), new Vector2(200, 320));
					evolutionButton = new Snippet(a, b);
				}

				return evolutionButton;
			}
		}

		public Snippet DevelopButton
		{
			get
			{
				if (developButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(0f, 160f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(0f, 0f), new Vector2(200, 320));
					developButton = new Snippet(a, b);
				}

				return developButton;
			}
		}

		public Snippet CoachButton
		{
			get
			{
				if (coachButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(0f, 160f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(0f, 0f), new Vector2(200, 320));
					coachButton = new Snippet(a, b);
				}

				return coachButton;
			}
		}

		public Snippet TalentButton
		{
			get
			{
				if (talentButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(0f, 160f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(0f, 0f), new Vector2(200, 320));
					talentButton = new Snippet(a, b);
				}

				return talentButton;
			}
		}

		public Snippet TeamSkillButton
		{
			get
			{
				if (teamSkillButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(0f, 160f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(0f, 0f), new Vector2(200, 320));
					teamSkillButton = new Snippet(a, b);
				}

				return teamSkillButton;
			}
		}

		public Snippet ShopSelectionButton
		{
			get
			{
				if (shopSelectionButton == null)
				{
					// The arrow is offset 7 units right of the masker centre and sits 20 above the
					// masker's top at -133.
					ArrowShow a = new ArrowShow(new Vector2(-292f, -113f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(-299f, -173f), new Vector2(200, 80));
					shopSelectionButton = new Snippet(a, b);
				}

				return shopSelectionButton;
			}
		}

		public Snippet ActivityButton
		{
			get
			{
				if (activityButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(287f, -126f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(290, -166), new Vector2(200, 80));
					activityButton = new Snippet(a, b);
				}

				return activityButton;
			}
		}

		public Snippet DraftButton
		{
			get
			{
				if (draftButton == null)
				{
					// The 200-high masker spans y -100 to 100, so the arrow at 150 sits 50 above
					// it.
					ArrowShow a = new ArrowShow(new Vector2(-240f, 150f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(-240f, 0f), new Vector2(200, 200));
					draftButton = new Snippet(a, b);
				}

				return draftButton;
			}
		}

		public Snippet DraftEpicButton
		{
			get
			{
				if (draftEpicButton == null)
				{
					ArrowShow a = new ArrowShow(new Vector2(250f, 150f), NaGuideArrower.Dir.BOTTOM);
					// The 500-high masker at y -100 spans -350 to 150, so the arrow at 150 touches
					// its top.
					MaskerShow b = new MaskerShow(new Vector2(250, -100), new Vector2(240, 500));
					draftEpicButton = new Snippet(a, b);
				}

				return draftEpicButton;
			}
		}

		public Snippet StartDraftButton
		{
			get
			{
				if (startDraftButton == null)
				{
					// The masker tops out at -150, leaving the arrow 50 above it.
					ArrowShow a = new ArrowShow(new Vector2(260f, -100f), NaGuideArrower.Dir.BOTTOM);
					MaskerShow b = new MaskerShow(new Vector2(260, -180), new Vector2(200, 60));
					startDraftButton = new Snippet(a, b);
				}

				return startDraftButton;
			}
		}

		/// <summary>
		/// Pairs one arrow with one masker; both fields are public and can be swapped after
		/// construction.
		/// </summary>
		public class Snippet
		{
			public ArrowShow arrow;
			public MaskerShow masker;

			public Snippet(ArrowShow _arrow, MaskerShow _masker)
			{
				this.arrow = _arrow;
				this.masker = _masker;
			}
		}

		public class ArrowShow
		{
			public Vector2 pos;
			public NaGuideArrower.Dir dir;
			public NaGuideAli align;

			/// <summary>
			/// Alignment defaults to CENTER when omitted, which every target above except SksButton
			/// relies on.
			/// </summary>
			public ArrowShow(Vector2 _pos, NaGuideArrower.Dir _dir, NaGuideAli _align = NaGuideAli.CENTER)
			{
				this.pos = _pos;
				this.dir = _dir;
				this.align = _align;
			}
		}

		public class MaskerShow
		{
			/// <summary>
			/// Records which constructor built the masker: Full_Screen for no position,
			/// FocusSprite_Size for a position only, Dynamic_Size for a position and size.
			/// </summary>
			public enum MaskerType
			{
				Full_Screen,
				FocusSprite_Size,
				Dynamic_Size
			}

			public Vector2 pos;
			public Vector2 size;
			public NaGuideAli align;
			public bool is3D;
			public bool focus;

			/// <summary>
			/// Has a private setter, so only the constructors fix the type.
			/// </summary>
			public MaskerType type
			{
				get;
				private set;
			}

			/// <summary>
			/// Leaves pos and size at zero and align at the enum's default.
			/// </summary>
			public MaskerShow(bool _3d = false, bool _focus = false)
			{
				this.is3D = _3d;
				this.focus = _focus;
				this.type = MaskerType.Full_Screen;
			}

			/// <summary>
			/// Leaves size at zero.
			/// </summary>
			public MaskerShow(Vector2 _pos, NaGuideAli _align = NaGuideAli.CENTER, bool _3d = false, bool _focus = false)
			{
				this.pos = _pos;
				this.align = _align;
				this.is3D = _3d;
				this.focus = _focus;
				this.type = MaskerType.FocusSprite_Size;
			}

			/// <summary>
			/// Every target in this class uses this overload, so each of them is Dynamic_Size.
			/// </summary>
			public MaskerShow(Vector2 _pos, Vector2 _size, NaGuideAli _align = NaGuideAli.CENTER, bool _3d = false, bool _focus = false)
			{
				this.pos = _pos;
				this.size = _size;
				this.align = _align;
				this.is3D = _3d;
				this.focus = _focus;
				this.type = MaskerType.Dynamic_Size;
			}
		}
	}
}

/*
 * Typed attribute value (type i, amount a, time t) that writes itself into the player's bank. Each
 * setter flags its field and calls CheckDirty. Once both i and a are set, CheckDirty reads the
 * bank value before and after GameInfo.SetBankInfo and keeps the delta for GetChangedElement.
 * Setting notCheckDirty turns this off.
 */
using System;
namespace NetworkFrame
{
		public class AttElement : ICloneable
		{
				/// <summary>
				/// Avoid never-ending loop,while sending the profile update msg back to server (huge data structure)
				/// </summary>
				public bool notCheckDirty = false;

				/// <summary>
				/// ai:属性类型
				/// </summary>
				private int last_i;

				private bool dirty_i;

				public int i {
						get{ return last_i; }
						set { last_i = value; dirty_i = true; CheckDirty (); }
				}

				/// <summary>
				/// 体力更新时间
				/// </summary>
				private double last_t;

				private bool dirty_t;

				public double t {
						get{ return last_t; }
						set { last_t = value; dirty_t = true; CheckDirty (); }
				}

				/// <summary>
				/// ai:属性数值
				/// </summary>
				private int last_a;

				private bool dirty_a;

				public int a {
						get{ return last_a; }
						set { last_a = value; dirty_a = true; CheckDirty (); }
				}

				public object Clone ()
				{
						return this.MemberwiseClone ();
				}

				public void CheckDirty ()
				{
						if (notCheckDirty)
								return;
						if (dirty_a && dirty_i) {
								// && binds tighter than ||, so types 30005 and 30007 also wait
								// until t is set; every other type applies as soon as i and a are
								// set.
								if (i != 30005 && i != 30007 || dirty_t) {
										changed_a = GameCore.GameInfo.GetBankInfo (this);
										GameCore.GameInfo.SetBankInfo (this, false);
										changed_a = GameCore.GameInfo.GetBankInfo (this) - changed_a;
										dirty_a = dirty_i = false;
								}
						}
				}

				private int changed_a;

				public AttElement GetChangedElement ()
				{
						AttElement result = this.Clone () as AttElement;
						// The clone's amount becomes the last applied delta, while the original
						// keeps its full value.
						result.last_a = result.changed_a;

						return result;
				}
		}
}

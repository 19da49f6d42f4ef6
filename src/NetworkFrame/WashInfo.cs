namespace NetworkFrame
{
		public class WashInfo
		{
				/// <summary>
				/// 属性1
				/// </summary>
				public int a1 { get; set; }
				/// <summary>
				/// 属性2
				/// </summary>
				public int a2 { get; set; }
				/// <summary>
				/// 天赋质量
				/// </summary>
				public int ql { get; set; }
				/// <summary>
				/// 附加属性
				/// </summary>
				public int av { get; set; }
		}
}

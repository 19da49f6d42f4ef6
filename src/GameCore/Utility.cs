using System;
using UnityEngine;

namespace GameCore
{
    /// <summary>
    /// Shared helpers: PlayerPrefs key suffixes, NGUI colour markup, Unix time and rounding. Files
    /// outside GameCore name it without the namespace too, so the global Utility inherits it.
    /// </summary>
    public class Utility
    {
        protected Utility()
        {
        }

        /// <summary>
        /// Card and item qualities, in the order of the q values (0 = white ... 5 = red).
        /// </summary>
        public enum QualityColor
        {
            QC_White = 0,
            QC_Green = 1,
            QC_Blue = 2,
            QC_Purple = 3,
            QC_Orange = 4,
            QC_Red = 5,
        }

        /// <summary>
        /// Suffix for PlayerPrefs keys that belong to this locale and server mode.
        /// </summary>
        public static string Tag
        {
            get { return "_" + (int)Config.mCurLocal + "_" + (int)Config.mCurDevelopMode; }
        }

        /// <summary>
        /// Tag plus the selected world (server).
        /// </summary>
        public static string ServerTag
        {
            get { return Tag + "_" + GameInfo.mWorldID; }
        }

        /// <summary>
        /// ServerTag plus the team (player) id.
        /// </summary>
        public static string TeamTag
        {
            get { return ServerTag + "_" + GameInfo.mPlayerID; }
        }

        /// <summary>
        /// The opening colour tag of a quality; the caller closes it with "[-]".
        /// </summary>
        public static string GetQualityColorStr(QualityColor q)
        {
            switch (q)
            {
                case QualityColor.QC_Green:
                    return "[3cff00]";
                case QualityColor.QC_Blue:
                    return "[00a8ff]";
                case QualityColor.QC_Purple:
                    return "[c600ff]";
                case QualityColor.QC_Orange:
                    return "[ff8400]";
                case QualityColor.QC_Red:
                    return "[ff0000]";
                default:
                    return "[ffffff]";
            }
        }

        public static Color GetQualityColor(QualityColor q)
        {
            switch (q)
            {
                case QualityColor.QC_Green:
                    return new Color(60f / 255f, 1f, 0f);
                case QualityColor.QC_Blue:
                    return new Color(0f, 168f / 255f, 1f);
                case QualityColor.QC_Purple:
                    return new Color(198f / 255f, 0f, 1f);
                case QualityColor.QC_Orange:
                    return new Color(1f, 132f / 255f, 0f);
                case QualityColor.QC_Red:
                    return new Color(1f, 0f, 0f);
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// The text wrapped in the colour of quality q. Qualities above red (6) are shown red.
        /// </summary>
        public static string QualityColorFonts(string text, int q)
        {
            if (q > (int)QualityColor.QC_Red)
            {
                q = (int)QualityColor.QC_Red;
            }
            return GetQualityColorStr((QualityColor)q) + text + "[-]";
        }

        public static string RedColor(string text)
        {
            return "[ff0000]" + text + "[-]";
        }

        public static string GreenColor(string text)
        {
            return "[00ff00]" + text + "[-]";
        }

        public static string BlueColor(string text)
        {
            return "[40c0ff]" + text + "[-]";
        }

        public static string YellowColor(string text)
        {
            return "[ffff00]" + text + "[-]";
        }

        public static string OrangeColor(string text)
        {
            return "[ff8400]" + text + "[-]";
        }

        public static string GreyColor(string text)
        {
            return "[888888]" + text + "[-]";
        }

        public static string WhiteColor(string text)
        {
            return "[ffffff]" + text + "[-]";
        }

        /// <summary>
        /// Two digits at least: 5 gives "05", 12 gives "12".
        /// </summary>
        public static string FormatIndex2(int value)
        {
            return value.ToString().PadLeft(2, '0');
        }

        /// <summary>
        /// Rounds half away from zero, after dropping float noise below 1e-4 (so 2.4999999 is 2.5
        /// and rounds to 3).
        /// </summary>
        public static int RoundToInt(double value)
        {
            return (int)Math.Round(Math.Round(value, 4), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Display length: characters outside ASCII (CJK and the like) count 2, the rest 1.
        /// </summary>
        public static int GetLength(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            int length = 0;
            for (int i = 0; i < text.Length; i++)
            {
                length += text[i] > 127 ? 2 : 1;
            }
            return length;
        }

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds since 1970-01-01 UTC of the given (local or UTC) time.
        /// </summary>
        public static double ConvertToUnixTimestamp(DateTime date)
        {
            return Math.Floor((date.ToUniversalTime() - UnixEpoch).TotalSeconds);
        }

        /// <summary>
        /// The local time of a Unix timestamp, comparable with DateTime.Now.
        /// </summary>
        public static DateTime ConvertFromUnixTimestamp(double timestamp)
        {
            return UnixEpoch.AddSeconds(timestamp).ToLocalTime();
        }
    }
}

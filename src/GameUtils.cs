/*
 * Static helpers for display and scene setup: converting between numbers and short unit strings
 * (K, M, B, T, each a thousand times the last), formatting seconds as minutes and seconds, turning
 * an index into a side sign, and resetting transforms and UI rects.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace jalvoLia
{
    /// <summary>
    /// 通用工具: 大数单位字符串、时间文本、节点复位
    /// </summary>
    public static class GameUtils
    {
        // 1K = 1000, 1M = 1000K, 1B = 1000M, 1T = 1000B
        private static readonly string[] UNITS = new string[] { "K", "M", "B", "T" };
        private const double UNIT_STEP = 1000;

        /// <summary>
        /// "250", "1.5K", "2.25M" ... to a number
        /// </summary>
        public static float UnitToFloat(string unit)
        {
            if (string.IsNullOrEmpty(unit))
            {
                return 0;
            }

            string text = unit.Trim();
            double scale = 1;
            // Only one suffix is stripped, matched case-insensitively: "2.25m" gives scale 1000^2
            // and text "2.25", so 2,250,000; with no suffix the scale stays 1.
            for (int i = 0; i < UNITS.Length; i++)
            {
                if (text.EndsWith(UNITS[i], StringComparison.OrdinalIgnoreCase))
                {
                    scale = Math.Pow(UNIT_STEP, i + 1);
                    text = text.Substring(0, text.Length - UNITS[i].Length);
                    break;
                }
            }

            // double.Parse throws on leftover text that is not a number, e.g. "K" alone leaves an
            // empty string. The cast to float keeps about seven significant digits.
            return (float)(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture) * scale);
        }

        /// <summary>
        /// A number to "250", "1.5K", "2.25M" ... (three decimals of the unit, so whole numbers below 1M come back exactly)
        /// </summary>
        public static string FloatToUnit(float value)
        {
            double number = value;
            int index = -1;
            // Divides by 1000 until the value is below 1000 or the T unit is reached: 2,250,000
            // becomes 2250, then 2.25 with index 1, giving "2.25M"; 5e15 stops at 5000 with index
            // 3, giving "5000T". Math.Abs lets -1500 become "-1.5K".
            while (index < UNITS.Length - 1 && Math.Abs(number) >= UNIT_STEP)
            {
                number /= UNIT_STEP;
                index++;
            }

            if (index < 0)
            {
                return number.ToString("0.##", CultureInfo.InvariantCulture);
            }

            return number.ToString("0.###", CultureInfo.InvariantCulture) + UNITS[index];
        }

        public static string CoinParse(int coin)
        {
            // The int is widened to float first, so coin counts above 16,777,216 may round before
            // formatting.
            return FloatToUnit(coin);
        }

        /// <summary>
        /// Seconds to "mm:ss"
        /// </summary>
        public static string ParseSecondToMMSS(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }

            // Minutes are not capped at 59: 3725 seconds gives "62:05".
            return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        /// <summary>
        /// 副武器的方向: 0 号为 1, 1 号为 -1
        /// </summary>
        public static float GetDir(int index)
        {
            // Linear in index, so only 0 and 1 give a unit direction; 2 would give -3.
            return -2 * index + 1;
        }

        public static void SetTranOrigin(Transform tran)
        {
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;
        }

        /// <summary>
        /// 铺满父节点: 位置与尺寸差都为零
        /// </summary>
        public static void SetUIStretch(Transform tran)
        {
            RectTransform rect = tran as RectTransform;
            if (rect == null)
            {
                return;
            }

            rect.anchoredPosition = Vector2.zero;
            // A zero sizeDelta makes the rect match its anchor box, so it fills the parent only
            // when the anchors already span it. A plain Transform is left untouched.
            rect.sizeDelta = Vector2.zero;
        }

        public static void InitTranLocal(Transform tran)
        {
            SetTranOrigin(tran);
        }
    }
}

/*
 * Turns a remaining time in seconds into Korean text, either as seconds alone or as minutes and
 * seconds.
 */
namespace Tweaks
{
    /// <summary>남은 시간(초)을 표기용 문자열로 변환하는 정적 헬퍼</summary>
    internal static class TweaksTimeFormat
    {
        public static string Format(float seconds)
        {
            if (seconds < 0)
                seconds = 0;

            // Negatives become 0 and fractions are dropped. 59.9 gives "59초", 125.7 gives "2분 5초",
            // and 3600 gives "60분 0초", because there is no hour unit.
            int totalSeconds = (int)seconds;
            if (totalSeconds < 60)
            {
                return $"{totalSeconds}초";
            }

            int minutes = totalSeconds / 60;
            int remainderSeconds = totalSeconds % 60;
            return $"{minutes}분 {remainderSeconds}초";
        }
    }
}

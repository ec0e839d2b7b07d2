/*
 * Serializable record for one beep angle: the angle, whether it beeps, and how many beeps remain,
 * starting at 3.
 */
namespace Assets
{
    [System.Serializable]
    public class SoundAngleItem
    {
        public SoundAngleItem()
        {
            this.Angle = 0f;
            this.EnabledAngle = false;
            SoundCount = 3;
        }

        public float Angle { get; set; }
        public bool EnabledAngle { get; set; }

        public int SoundCount { get; set; }
    }
}

/*
 * Shape of SavedTime.json; myTime holds the tip interval in seconds.
 */
namespace R2N2.Models
{
    public class MyTime
    {
        public MyTime() { }
        public int myTime { get; set; }
    }
}

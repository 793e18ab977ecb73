namespace 框架V2
{
    /// <summary>
    /// One pending call of timerManager: the callback runs once when the time left reaches 0.
    /// </summary>
    public class Timer
    {
        public delegate void TimerCallback(int timerId, object userData);

        public int id;
        public float timeLeft;
        public TimerCallback callback;
        public object userData;

        public Timer(int id, float seconds, TimerCallback callback, object userData)
        {
            this.id = id;
            timeLeft = seconds;
            this.callback = callback;
            this.userData = userData;
        }
    }
}

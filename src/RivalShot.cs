/*
 * Times the rival's shot: on enable a random release delay is picked, Update fills the gauge after
 * startInterval, and RELEASE is sent to the storyboard FSM once, when the delay has passed.
 */
using UnityEngine;

using UnityEngine.UI;


public class RivalShot : DCAnimateClose
{
    public float maxDelay;
    private float startTime;
    private float randInterval;
    private bool isStart;
    public Slider gauge;
    public float startInterval = 0.2f;

    void OnEnable()
    {
        if (DataClass.Instance == null)
            return;

        startTime = Time.time;
        // With startInterval 0.2 and a roll of 0.5, randInterval is 0.7, so filling starts at 0.2
        // s and RELEASE fires 0.9 s after enable.
        randInterval = startInterval + Random.Range(0.3f, maxDelay);
        isStart = true;
        gauge.value = 0;
    }

    void Update()
    {
        if (!isStart)
            return;

        // 시간이 지나면 게이지가 올라간다.
        if(Time.time > startTime + startInterval)
        {
            gauge.value = (Time.time - startTime - startInterval) / maxDelay;

            // delay가 지나면 슛(RELEASE) 발생
            if(Time.time > startTime + startInterval + randInterval)
            {
                isStart = false;
                GameObjectProvider.Instance.GetFSM("storyboard").SendEvent("RELEASE");
            }
        }
    }

}

/*
 * Turns per-frame polling of the left mouse button into a double-click signal and keeps a small
 * counter that climbs and then jumps.
 */
using UnityEngine;

public class MouseClick : MonoBehaviour
{
    private float time;
    public int count = 0;          //可对指定物体进行双击检测
    public float stime = 0;
    /// <summary>
    /// Must be polled every frame. Presses at 1.0 s and 1.2 s return true on the second press,
    /// since 0.2 ≤ 0.3, and reset count to 0.
    /// </summary>
    public bool DoubleClick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            count++;
            if (count == 1)
            {

                time = Time.time;
            }
            if (count == 2 && Time.time - time <= 0.3f)
            {

                
                count = 0;

                return true;          //此时返回双击之后的值

            }
        }
        if (Time.time - time > 0.3f)
        {
            
            count = 0;
        }

        return false;
    }
    /// <summary>
    /// stime rises by 1 per call while it is 30 or less, so it reaches 31 and then jumps to 50 on
    /// the next call.
    /// </summary>
    public void AllowMove()
    {
        if (stime <= 30)
        {
            stime ++;
        }
        else
        {
            stime = 50;
        }
    }
}

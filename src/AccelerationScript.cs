/*
 * Moves this object sideways by device tilt. Each frame Update smooths the accelerometer's y
 * reading into a target x between -1 and 1, then moves the object toward that target at one unit
 * per second. OnGUI shows the raw x and y readings and the largest change in |y| seen between
 * calls. Start builds a map with keys "1" to "5", removes "4" and logs each remaining key.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccelerationScript : MonoBehaviour {

    public static float LENGTH = 50;

    public GameObject m_box;

    float Accelerationadjust = 1f;

    private float Horizontal;
    private float Vertical;

    private float AccelerationBaseX;
    private float AccelerationBaseY;

    Dictionary<string, int> m_inMap;

    float AccLast;

    float AccMaxDelta;

    private float m_horizontalAccLast;
    private float m_horizontalAccLastFrame;

	void Start () {
        m_inMap = new Dictionary<string, int>();
        m_inMap.Add("1", 1);
        m_inMap.Add("2", 2);
        m_inMap.Add("3", 3);
        m_inMap.Add("4", 4);
        m_inMap.Add("5", 5);
        m_inMap.Remove("4");

        foreach (KeyValuePair<string, int> pair in m_inMap)
        {
            Debug.LogWarning(pair.Key);
        }
	}
	
	// Update is called once per frame
	void Update () {

        // Tilt beyond ±0.5 is cut off. m_horizontalAccLast follows it in steps of at most 0.1 per
        // frame, and gaps under 0.05 are ignored so jitter leaves it unchanged. Example: from 0
        // toward 0.3 it goes 0.1, 0.2, 0.3, while from 0.2 toward 0.24 it stays at 0.2.
        float acc = Mathf.Clamp(Input.acceleration.y, -0.5f, 0.5f);
        float deltaAcc = acc - m_horizontalAccLast;
        deltaAcc = Mathf.Clamp(deltaAcc, -0.1f, 0.1f);
        if (Mathf.Abs(deltaAcc) < 0.05f)
        {
            deltaAcc = 0;
        }
        m_horizontalAccLast += deltaAcc;
        // The sign is flipped and the value scaled by 6, so the target saturates once the filtered
        // tilt passes about ±0.167; a filtered tilt of 0.1 gives x = -0.6.
        float horizontalAcc = -m_horizontalAccLast * 6f;
        horizontalAcc = Mathf.Clamp(horizontalAcc, -1f, 1f);


        Vector3 dist = new Vector3(horizontalAcc - this.transform.position.x, 0, 0);
        Vector3 normalized = dist;
        normalized.Normalize();
        Vector3 nowMove = normalized * Time.deltaTime;
        // The step is capped at the remaining distance so the object stops on the target instead
        // of overshooting it.
        if (nowMove.magnitude > dist.magnitude)
        {
            nowMove = dist;
        }
        this.transform.position += nowMove;
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 0, 200, 50), "acc x " + Input.acceleration.x))
        {

        }
        if (GUI.Button(new Rect(100, 100, 200, 50), "acc y " + Input.acceleration.y))
        {

        }

        // AccLast is updated on every OnGUI call, so this compares against the previous call
        // rather than the previous frame.
        float delta = Mathf.Abs(Input.acceleration.y) - Mathf.Abs(AccLast);
        if (GUI.Button(new Rect(100, 200, 200, 50), "acc delta " + delta))
        {

        }
        if (Mathf.Abs(delta) > Mathf.Abs(AccMaxDelta))
        {
            AccMaxDelta = Mathf.Abs(delta);
        }

        if (GUI.Button(new Rect(100, 300, 200, 50), "max delta " + AccMaxDelta))
        {

        }
        AccLast = Input.acceleration.y;
    }

}

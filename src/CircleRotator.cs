/*
 * Spins the object about its z axis in alternating directions. Each spin lasts 0.5 to 1.4 s at 2
 * or 3 degrees per frame. The generator is seeded from the sum of the name's character codes, so
 * objects with equal names turn alike.
 */
using System;
using UnityEngine;

public class CircleRotator : MonoBehaviour
{
    GameObject go;
    System.Random rm = new System.Random();
    int add = 1;
    void Awake()
    {
        go = this.gameObject;
        var charArray = go.name.ToCharArray();
        int sum = 0;
        for (int i = 0; i < charArray.Length; i++)
        {
            sum += charArray[i];
        }
        rm = new System.Random(sum);
        timestart = Time.timeSinceLevelLoad;
    }
    private bool startRot = true;
    float timestart;
    float rotTime;
    float speed;
    void Update()
    {
        // A zero rotTime starts a new spin; the frame that picks it does not rotate, and the first
        // spin is negative.
        if (rotTime == 0)
        {
            add *= -1;
            rotTime = rm.Next(5, 15) / 10f;
            speed = rm.Next(2, 4) * add;
            timestart = Time.timeSinceLevelLoad;
        }
        else
        {
            go.transform.Rotate(new Vector3(0, 0, speed));
        }


        if ((Time.timeSinceLevelLoad - timestart) > rotTime)
        {
            rotTime = 0;
            timestart = 0;
        }
    }
}

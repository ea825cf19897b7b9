/*
 * Copies Unity log messages into outLog.txt under the persistent data path. Init creates one
 * persistent GameObject carrying this component. Start deletes the previous file and registers
 * HandleLog with Driver, which queues formatted lines in a static list. Update drains that list
 * each frame, appending the lines to the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WriteLog : MonoBehaviour
{
    private string outpath;

    private static List<string> mWriteTxt = new List<string>();

    private static bool m_inited = false;

    public static void Init()
    {
        // The static flag keeps repeated Init calls from creating a second logger object.
        if (m_inited)
            return;
        m_inited = true;

        GameObject go = new GameObject("WriteLog");
        DontDestroyOnLoad(go);
        if (go.GetComponent<WriteLog>() == null)
        {
            go.AddComponent<WriteLog>();
        }
    }

    void Start()
    {
        outpath = Application.persistentDataPath + "/outLog.txt";
        if (File.Exists(outpath))
        {
            File.Delete(outpath);
        }

        Driver.RegisterLogCallback(HandleLog);
    }

    void Update()
    {
        if (mWriteTxt.Count > 0)
        {
            string[] temp = mWriteTxt.ToArray();
            foreach (string t in temp)
            {
                using (StreamWriter sw = new StreamWriter(outpath, true, Encoding.UTF8))
                {
                    // WriteLine plus the explicit \r\n leaves a blank line between entries.
                    sw.WriteLine(t + "\r\n");
                }
                mWriteTxt.Remove(t);
            }
        }
    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        logString = DateTime.Now.ToString("MM-dd HH:mm:ss") + string.Format("\t#[{0}]: ", type) + "\t: " + logString.TrimEnd(new char[0]) + "\t [TRACE]: " + stackTrace;
        mWriteTxt.Add(logString);
    }
}

/*
 * Collects the command rows of one story from m_dataArr into a queue, in table order. The caller
 * can then dequeue the commands one at a time.
 */
using System.Collections.Generic;

public class ConfigStory : ConfigBase<ConfigStoryLine>
{
    public ConfigStory()
        : base("ID")
    {
    }

    /// <summary>
    /// 按故事ID获取命令序列
    /// </summary>
    /// <param name="storyID">故事ID</param>
    /// <returns>命令序列</returns>
    public Queue<ConfigStoryLine> GetStoryCommand(int storyID)
    {
        // A new queue is built on every call, so dequeuing from it never changes the table. An
        // unknown storyID gives an empty queue, not null.
        Queue<ConfigStoryLine> cmdQueue = new Queue<ConfigStoryLine>();

        // 遍历故事配置表，得到某个故事ID下的所有序列
        for (int i = 0, A = this.m_dataArr.Length; i < A; ++i)
        {
            ConfigStoryLine item = this.m_dataArr[i];
            if (item.StoryID == storyID)
            {
                cmdQueue.Enqueue(item);
            }
        }
        return cmdQueue;
    }
}

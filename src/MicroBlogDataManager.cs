/*
 * Keeps the local player's follow, fan and black lists and own blog list in a singleton, and turns
 * server blog and comment arrays into display objects. Requests go out as tos_ messages through
 * NetLayer.Send. The matching private static Toc_ handlers apply the replies to the lists and
 * raise GameDispatcher events so the UI refreshes. The local lists change only in those handlers,
 * so queries such as IsFollow reflect confirmed replies, not pending requests. Converted blog and
 * comment objects come from reusable pools indexed by position, so each conversion rewrites the
 * objects handed out by the one before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MicroBlogData
{
    public p_microblog_author_info AuthorInfo;
    public p_microblog_content Content;
}
public class MicroBlogCommentData
{
    public long BlogId;
    public long BlogOwnerId;
    public p_microblog_author_info AuthorInfo;
    public p_microblog_comment_info CommentInfo;
}
class MicroBlogDataManager:Singleton<MicroBlogDataManager>
{
    private List<long> m_followList;
    private List<long> m_fanList;
    private List<long> m_blackList;
    /// <summary>
    /// Reads the list through Instance, so it counts the singleton's fans whichever object it is
    /// called on.
    /// </summary>
    public int FansCount { get { return Instance.m_fanList.Count; } }
    /// <summary>
    /// Shared by both ConvertToMicroBlogDataList overloads; entry i is reused for the i-th content
    /// of every call, and the pool only grows.
    /// </summary>
    private List<MicroBlogData> m_microBlogPool;
    /// <summary>
    /// Replaced wholesale by the my_data reply and shortened in place by the delete-blog reply; its
    /// entries are pool objects.
    /// </summary>
    private List<MicroBlogData> m_selfMicroBlog;
    public List<MicroBlogData> SelfMicroBlog { get { return m_selfMicroBlog; } }

    private List<MicroBlogCommentData> m_microBlogCommentDataPool;

    /// <summary>
    /// 获取池中指定位置的评论数据，如不足则创建新的.
    /// </summary>
    private MicroBlogCommentData GetPoolCommentData(int index)
    {
        // Callers ask for indexes 0, 1, 2 in order, so the pool grows by one exactly when index
        // equals Count, and the new object lands at that index.
        if (index >= m_microBlogCommentDataPool.Count)
        {
            MicroBlogCommentData data = new MicroBlogCommentData();
            m_microBlogCommentDataPool.Add(data);
            return data;
        }
        return m_microBlogCommentDataPool[index];
    }
    public MicroBlogDataManager()
    {
        m_followList = new List<long>();
        m_fanList = new List<long>();
        m_blackList = new List<long>();
        m_microBlogPool = new List<MicroBlogData>();
        m_selfMicroBlog = new List<MicroBlogData>();

        m_microBlogCommentDataPool = new List<MicroBlogCommentData>();
    }
    private static void Toc_microblog_my_data(toc_microblog_my_data data)
    {
        // Each reply replaces the lists entirely rather than merging, so any id not in the reply
        // is dropped.
        MicroBlogDataManager.Instance.m_followList = DataHelper.ToList(data.follow_list);
        MicroBlogDataManager.Instance.m_fanList = DataHelper.ToList(data.fans_list);
        MicroBlogDataManager.Instance.m_blackList = DataHelper.ToList(data.black_list);
        // Own blogs all share one author record built from the current role data rather than from
        // the reply.
        p_microblog_author_info info = GetSelfMicroBlogAuthorInfo();
        MicroBlogDataManager.Instance.m_selfMicroBlog = ConvertToMicroBlogDataList(info, data.blog_list);
        GameDispatcher.Dispatch("ui_microblogplayerzone");
    }

    public static p_microblog_author_info GetSelfMicroBlogAuthorInfo()
    {
        p_microblog_author_info info = new p_microblog_author_info();
        RoleData roleData = PlayerSystem.roleData;
        info.icon = roleData.icon;
        info.name = roleData.name;
        info.icon_url = PhotoDataManager.IconUrl;
        info.level = roleData.level;
        return info;
    }

    public static List<MicroBlogData> ConvertToMicroBlogDataList(p_microblog_author_info authorInfo, p_microblog_content[] contents)
    {
        List<MicroBlogData> pool = MicroBlogDataManager.Instance.m_microBlogPool;
        List<MicroBlogData> result = new List<MicroBlogData>();
        for (int i = 0; i < contents.Length; i++)
        {
            //过滤屏蔽字
            contents[i].msg = WordFiterManager.Fiter(contents[i].msg);

            MicroBlogData data;
            if (i < pool.Count)
            {
                data = pool[i];
            }
            else
            {
                data = new MicroBlogData();
                pool.Add(data);
            }
            data.AuthorInfo = authorInfo;
            data.Content = contents[i];
            result.Add(data);
        }
        return result;
    }

    public static List<MicroBlogData> ConvertToMicroBlogDataList(p_microblog_author_info[] authorInfos, p_microblog_content[] contents)
    {
        // ToDictionary throws if two authors share a player_id, and the lookup below throws if a
        // content's player_id has no author.
        var dicAuthors = authorInfos.ToDictionary(i => i.player_id);

        List<MicroBlogData> pool = MicroBlogDataManager.Instance.m_microBlogPool;
        List<MicroBlogData> result = new List<MicroBlogData>();
        for (int i = 0; i < contents.Length; i++)
        {
            //过滤屏蔽字
            contents[i].msg = WordFiterManager.Fiter(contents[i].msg);

            MicroBlogData data;
            if (i < pool.Count)
            {
                data = pool[i];
            }
            else
            {
                data = new MicroBlogData();
                pool.Add(data);
            }
            data.AuthorInfo = dicAuthors[contents[i].player_id];
            data.Content = contents[i];
            result.Add(data);
        }
        // Unlike the single-author overload, results come back sorted by Content.time, largest
        // first; the pool objects themselves keep their original order.
        return DataHelper.ToList(result.OrderByDescending(i => i.Content.time));
    }

    public static List<MicroBlogCommentData> ConvertToMicroBlogCommentDataList(long blog_id, long ownerId, p_microblog_author_info[] authorInfos, p_microblog_comment_info[] contents)
    {
        var dicAuthors = authorInfos.ToDictionary(i => i.player_id);

        List<MicroBlogCommentData> result = new List<MicroBlogCommentData>();
        for (int i = 0; i < contents.Length; i++)
        {
            //过滤屏蔽字
            contents[i].comment = WordFiterManager.Fiter(contents[i].comment);

            // Comment objects come from their own pool, separate from the blog pool, so converting
            // comments leaves blog data intact.
            MicroBlogCommentData data = MicroBlogDataManager.Instance.GetPoolCommentData(i);
            data.BlogId = blog_id;
            data.BlogOwnerId = ownerId;
            // Comments look up authors by pid; a pid with no author throws KeyNotFoundException.
            data.AuthorInfo = dicAuthors[contents[i].pid];
            data.CommentInfo = contents[i];
            result.Add(data);
        }
        return result;
    }

    public void ReqSelfInfo()
    {
        NetLayer.Send(new tos_microblog_my_data());
    }

    public void ReqPlayerInfo(long playerId)
    {
        NetLayer.Send(new tos_microblog_view_player() { view_pid = playerId });
    }

    public bool IsFollow(long playerId)
    {
        return m_followList.Contains(playerId);
    }

    public void AddFollow(long playerId)
    {
        NetLayer.Send(new tos_microblog_add_follow() { follow_id = playerId });
    }
    private static void Toc_microblog_add_follow(toc_microblog_add_follow data)
    {
        // Duplicate replies are ignored, and the UI event fires only when the list actually
        // changes.
        if (MicroBlogDataManager.Instance.m_followList.Contains(data.follow_id) == false)
        {
            MicroBlogDataManager.Instance.m_followList.Add(data.follow_id);
            GameDispatcher.Dispatch("ui_microblogfollow");
        }
    }
    private static void Toc_microblog_del_blog(toc_microblog_del_blog data)
    {
        // Removes only the first blog with a matching id, and refreshes the zone only when one was
        // found.
        for(int i =0;i<MicroBlogDataManager.Instance.m_selfMicroBlog.Count;i++)
        {
            if (MicroBlogDataManager.Instance.m_selfMicroBlog[i].Content.id == data.blog_id)
            {
                MicroBlogDataManager.Instance.m_selfMicroBlog.RemoveAt(i);
                GameDispatcher.Dispatch("ui_microblogplayerzone");
                break;
            }
        }
    }
    public void DelFollow(long playerId)
    {
        NetLayer.Send(new tos_microblog_del_follow() { follow_id = playerId });
    }
    private static void Toc_microblog_del_follow(toc_microblog_del_follow data)
    {
        // Same rule as adding: no event is raised when the id was not followed.
        if (MicroBlogDataManager.Instance.m_followList.Contains(data.follow_id))
        {
            MicroBlogDataManager.Instance.m_followList.Remove(data.follow_id);
            GameDispatcher.Dispatch("ui_microblogfollow");
        }
    }


    public void AddBlack(long playerId)
    {
        NetLayer.Send(new tos_microblog_add_black() { black_id = playerId });
    }
    private static void Toc_microblog_add_black(toc_microblog_add_black data)
    {
        // Black list changes raise no UI event, unlike follow changes.
        if (MicroBlogDataManager.Instance.m_blackList.Contains(data.black_id) == false)
        {
            MicroBlogDataManager.Instance.m_blackList.Add(data.black_id);
        }
    }
    public void DelBlack(long playerId)
    {
        NetLayer.Send(new tos_microblog_del_black() { black_id = playerId });
    }
    private static void Toc_microblog_del_black(toc_microblog_del_black data)
    {
        if (MicroBlogDataManager.Instance.m_blackList.Contains(data.black_id))
        {
            MicroBlogDataManager.Instance.m_blackList.Remove(data.black_id);
        }
    }

}

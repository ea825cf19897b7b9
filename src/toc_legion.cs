/*
 * Decodes the legion group of server-to-client messages. Each class reports fixed Typ, Key, Name
 * and Id values and overrides Load to fill its public fields from a BinaryReader. The fields carry
 * no tags, so Load must read them in wire order, and one misplaced read shifts every read after
 * it. Repeated records are preceded by a UInt16 count, strings are read through LoadString, and
 * every Load ends by reading a UInt32 into sid. Record types such as p_legion_corps_toc are
 * decoded inline in each message. The corps layout is therefore repeated in three classes, and
 * each copy must stay in step with the sender.
 */
using UnityEngine;
using System.IO;
class toc_legion_data : toc_base
{
    public   p_legion_data_toc  data ;
    
    public override string Typ {
        get{ return "legion";}
    }
    public override string Key {
        get{ return "data";}
    }
    public override string Name {
        get{ return "toc_legion_data";}
    }
    public override int Id {
        get{ return 655364;}
    }
    public override void Load(BinaryReader br)
    {
        // Builds a fresh record and assigns it to data only at the very end. If a read throws
        // partway through, data keeps whatever value it had before.
        p_legion_data_toc p_legion_data_toc_data = new p_legion_data_toc();
        p_legion_data_toc_data.legion_id = br.ReadInt64();
        p_legion_data_toc_data.name = LoadString(br);
        p_legion_data_toc_data.logo_icon = br.ReadInt32();
        p_legion_data_toc_data.notice = LoadString(br);
        p_legion_data_toc_data.create_time = br.ReadInt32();
        p_legion_data_toc_data.capacity = br.ReadInt32();
        p_legion_data_toc_data.creator_cid = br.ReadInt64();
        p_legion_data_toc_data.creator_pid = br.ReadInt64();
        p_legion_data_toc_data.creator_name = LoadString(br);
        p_legion_data_toc_data.leader_cid = br.ReadInt64();
        p_legion_data_toc_data.leader_name = LoadString(br);
        // Each corps_list entry is eleven fields read in this order. toc_legion_view_info and
        // toc_legion_notify_corps read the same layout, so a change to the wire format must be
        // made in all three places.
        int p_legion_data_toc_data_corps_list_len = br.ReadUInt16();
        p_legion_corps_toc[] p_legion_data_toc_data_corps_list_out = new p_legion_corps_toc[p_legion_data_toc_data_corps_list_len];
        for(int p_legion_data_toc_data_corps_list_i=0;p_legion_data_toc_data_corps_list_i<p_legion_data_toc_data_corps_list_len;++p_legion_data_toc_data_corps_list_i)
        {
            p_legion_corps_toc p_legion_data_toc_data_corps_list = new p_legion_corps_toc();
            p_legion_data_toc_data_corps_list.corps_id = br.ReadInt64();
            p_legion_data_toc_data_corps_list.name = LoadString(br);
            p_legion_data_toc_data_corps_list.leader_id = br.ReadInt64();
            p_legion_data_toc_data_corps_list.leader_name = LoadString(br);
            p_legion_data_toc_data_corps_list.leader_icon = br.ReadInt32();
            p_legion_data_toc_data_corps_list.member_cnt = br.ReadInt32();
            p_legion_data_toc_data_corps_list.logo_pannel = br.ReadInt32();
            p_legion_data_toc_data_corps_list.logo_icon = br.ReadInt32();
            p_legion_data_toc_data_corps_list.logo_color = br.ReadInt32();
            p_legion_data_toc_data_corps_list.enter_time = br.ReadInt32();
            p_legion_data_toc_data_corps_list.legion_post = br.ReadInt32();
            p_legion_data_toc_data_corps_list_out[p_legion_data_toc_data_corps_list_i] = p_legion_data_toc_data_corps_list;
        }
        p_legion_data_toc_data.corps_list = p_legion_data_toc_data_corps_list_out;
        // Apply entries are not corps entries. They carry fighting right after member_cnt and have
        // no leader_icon, enter_time or legion_post, nine fields in all. toc_legion_notify_apply
        // reads the same nine fields.
        int p_legion_data_toc_data_apply_list_len = br.ReadUInt16();
        p_legion_apply_toc[] p_legion_data_toc_data_apply_list_out = new p_legion_apply_toc[p_legion_data_toc_data_apply_list_len];
        for(int p_legion_data_toc_data_apply_list_i=0;p_legion_data_toc_data_apply_list_i<p_legion_data_toc_data_apply_list_len;++p_legion_data_toc_data_apply_list_i)
        {
            p_legion_apply_toc p_legion_data_toc_data_apply_list = new p_legion_apply_toc();
            p_legion_data_toc_data_apply_list.corps_id = br.ReadInt64();
            p_legion_data_toc_data_apply_list.name = LoadString(br);
            p_legion_data_toc_data_apply_list.leader_id = br.ReadInt64();
            p_legion_data_toc_data_apply_list.leader_name = LoadString(br);
            p_legion_data_toc_data_apply_list.member_cnt = br.ReadInt32();
            p_legion_data_toc_data_apply_list.fighting = br.ReadInt32();
            p_legion_data_toc_data_apply_list.logo_pannel = br.ReadInt32();
            p_legion_data_toc_data_apply_list.logo_icon = br.ReadInt32();
            p_legion_data_toc_data_apply_list.logo_color = br.ReadInt32();
            p_legion_data_toc_data_apply_list_out[p_legion_data_toc_data_apply_list_i] = p_legion_data_toc_data_apply_list;
        }
        p_legion_data_toc_data.apply_list = p_legion_data_toc_data_apply_list_out;
        // On the wire, activeness sits between the apply list and the log list rather than with
        // the leading scalars, so it must be read at exactly this point.
        p_legion_data_toc_data.activeness = br.ReadInt32();
        // Each log entry interleaves three strings with three Int32 values: log_type, opr_name,
        // opr_post, name, log_time, param. toc_legion_notify_logs reads the identical sequence.
        int p_legion_data_toc_data_log_list_len = br.ReadUInt16();
        p_legion_log_toc[] p_legion_data_toc_data_log_list_out = new p_legion_log_toc[p_legion_data_toc_data_log_list_len];
        for(int p_legion_data_toc_data_log_list_i=0;p_legion_data_toc_data_log_list_i<p_legion_data_toc_data_log_list_len;++p_legion_data_toc_data_log_list_i)
        {
            p_legion_log_toc p_legion_data_toc_data_log_list = new p_legion_log_toc();
            p_legion_data_toc_data_log_list.log_type = LoadString(br);
            p_legion_data_toc_data_log_list.opr_name = LoadString(br);
            p_legion_data_toc_data_log_list.opr_post = br.ReadInt32();
            p_legion_data_toc_data_log_list.name = LoadString(br);
            p_legion_data_toc_data_log_list.log_time = br.ReadInt32();
            p_legion_data_toc_data_log_list.param = br.ReadInt32();
            p_legion_data_toc_data_log_list_out[p_legion_data_toc_data_log_list_i] = p_legion_data_toc_data_log_list;
        }
        p_legion_data_toc_data.log_list = p_legion_data_toc_data_log_list_out;
        data = p_legion_data_toc_data;
        // sid is the trailing UInt32 of the message and comes after the whole nested payload.
        sid = br.ReadUInt32();
    }
}
class toc_legion_get_list : toc_base
{
    public   int  page ;
    public   int  pages ;
    public   int  start ;
    public   p_legion_info_toc[]  list ;
    
    public override string Typ {
        get{ return "legion";}
    }
    public override string Key {
        get{ return "get_list";}
    }
    public override string Name {
        get{ return "toc_legion_get_list";}
    }
    public override int Id {
        get{ return 655365;}
    }
    public override void Load(BinaryReader br)
    {
        // page, pages and start are stored exactly as sent. Load does no range check on them, so
        // their consistency rests on the sender.
        page = br.ReadInt32();
        pages = br.ReadInt32();
        start = br.ReadInt32();
        // The entry count is a UInt16, which caps one page at 65535 legions. An empty page yields
        // a zero-length array, not null.
        int list_len = br.ReadUInt16();
        p_legion_info_toc[] list_out = new p_legion_info_toc[list_len];
        for(int list_i=0;list_i<list_len;++list_i)
        {
            // Each legion summary is an Int64 id, two strings, and then four Int32 values ending
            // with capacity.
            p_legion_info_toc _list = new p_legion_info_toc();
            _list.legion_id = br.ReadInt64();
            _list.name = LoadString(br);
            _list.leader_name = LoadString(br);
            _list.member_cnt = br.ReadInt32();
            _list.activeness = br.ReadInt32();
            _list.corps_cnt = br.ReadInt32();
            _list.capacity = br.ReadInt32();
            list_out[list_i] = _list;
        }
        list = list_out;
        sid = br.ReadUInt32();
    }
}
class toc_legion_get_member_list : toc_base
{
    public   int  page ;
    public   int  pages ;
    public   p_legion_member_toc[]  list ;
    
    public override string Typ {
        get{ return "legion";}
    }
    public override string Key {
        get{ return "get_member_list";}
    }
    public override string Name {
        get{ return "toc_legion_get_member_list";}
    }
    public override int Id {
        get{ return 655366;}
    }
    public override void Load(BinaryReader br)
    {
        // Unlike toc_legion_get_list, this message has no start field, so the UInt16 list count
        // follows pages directly.
        page = br.ReadInt32();
        pages = br.ReadInt32();
        int list_len = br.ReadUInt16();
        p_legion_member_toc[] list_out = new p_legion_member_toc[list_len];
        for(int list_i=0;list_i<list_len;++list_i)
        {
            // Each member record mixes two Int64 values (id and corps_id) with strings and Int32
            // values. corps_id precedes corps_name, and logout_time is the last field of each
            // entry.
            p_legion_member_toc _list = new p_legion_member_toc();
            _list.id = br.ReadInt64();
            _list.icon = br.ReadInt32();
            _list.name = LoadString(br);
            _list.level = br.ReadInt32();
            _list.vip_level = br.ReadInt32();
            _list.corps_id = br.ReadInt64();
            _list.corps_name = LoadString(br);
            _list.member_type = br.ReadInt32();
            _list.handle = br.ReadInt32();
            _list.logout_time = br.ReadInt32();
            list_out[list_i] = _list;
        }
        list = list_out;
        sid = br.ReadUInt32();
    }
}
/// <summary>
/// A plain record with no Load of its own. toc_legion_view_info.Load fills it from an Int64, a
/// string and two Int32 values, in field order.
/// </summary>
class p_legion_manager_toc : object
{
    public   long  id ;
    public   string  name ;
    public   int  icon ;
    public   int  legion_post ;
    
}
class toc_legion_view_info : toc_base
{
    public   long  legion_id ;
    public   string  name ;
    public   int  logo_icon ;
    public   string  notice ;
    public   int  capacity ;
    public   int  member_cnt ;
    public   int  activeness ;
    public   p_legion_manager_toc[]  managers ;
    public   p_legion_corps_toc[]  corps_list ;
    
    public override string Typ {
        get{ return "legion";}
    }
    public override string Key {
        get{ return "view_info";}
    }
    public override string Name {
        get{ return "toc_legion_view_info";}
    }
    public override int Id {
        get{ return 655378;}
    }
    public override void Load(BinaryReader br)
    {
        // Seven scalar fields come first. Two counted lists follow, managers and then corps_list,
        // each with its own UInt16 count.
        legion_id = br.ReadInt64();
        name = LoadString(br);
        logo_icon = br.ReadInt32();
        notice = LoadString(br);
        capacity = br.ReadInt32();
        member_cnt = br.ReadInt32();
        activeness = br.ReadInt32();
        // Each manager entry is four fields: id, name, icon and legion_post. With a count of 0,
        // managers is an empty array.
        int managers_len = br.ReadUInt16();
        p_legion_manager_toc[] managers_out = new p_legion_manager_toc[managers_len];
        for(int managers_i=0;managers_i<managers_len;++managers_i)
        {
            p_legion_manager_toc _managers = new p_legion_manager_toc();
            _managers.id = br.ReadInt64();
            _managers.name = LoadString(br);
            _managers.icon = br.ReadInt32();
            _managers.legion_post = br.ReadInt32();
            managers_out[managers_i] = _managers;
        }
        managers = managers_out;
        // Corps entries here use the same eleven-field layout as toc_legion_data.corps_list.
        int corps_list_len = br.ReadUInt16();
        p_legion_corps_toc[] corps_list_out = new p_legion_corps_toc[corps_list_len];
        for(int corps_list_i=0;corps_list_i<corps_list_len;++corps_list_i)
        {
            p_legion_corps_toc _corps_list = new p_legion_corps_toc();
            _corps_list.corps_id = br.ReadInt64();
            _corps_list.name = LoadString(br);
            _corps_list.leader_id = br.ReadInt64();
            _corps_list.leader_name = LoadString(br);
            _corps_list.leader_icon = br.ReadInt32();
            _corps_list.member_cnt = br.ReadInt32();
            _corps_list.logo_pannel = br.ReadInt32();
            _corps_list.logo_icon = br.ReadInt32();
            _corps_list.logo_color = br.ReadInt32();
            _corps_list.enter_time = br.ReadInt32();
            _corps_list.legion_post = br.ReadInt32();
            corps_list_out[corps_list_i] = _corps_list;
        }
        corps_list = corps_list_out;
        sid = br.ReadUInt32();
    }
}
class toc_legion_notify_apply : toc_base
{
    public   string  type ;
    public   p_legion_apply_toc   apply ;
    
    public override string Typ {
        get{ return "legion";}
    }
    public override string Key {
        get{ return "notify_apply";}
    }
    public override string Name {
        get{ return "toc_legion_notify_apply";}
    }
    public override int Id {
        get{ return 655379;}
    }
    public override void Load(BinaryReader br)
    {
        // The type string precedes the apply record, whose nine fields match the layout of
        // toc_legion_data.apply_list.
        type = LoadString(br);
        p_legion_apply_toc p_legion_apply_toc_apply = new p_legion_apply_toc();
        p_legion_apply_toc_apply.corps_id = br.ReadInt64();
        p_legion_apply_toc_apply.name = LoadString(br);
        p_legion_apply_toc_apply.leader_id = br.ReadInt64();
        p_legion_apply_toc_apply.leader_name = LoadString(br);
        p_legion_apply_toc_apply.member_cnt = br.ReadInt32();
        p_legion_apply_toc_apply.fighting = br.ReadInt32();
        p_legion_apply_toc_apply.logo_pannel = br.ReadInt32();
        p_legion_apply_toc_apply.logo_icon = br.ReadInt32();
        p_legion_apply_toc_apply.logo_color = br.ReadInt32();
        apply = p_legion_apply_toc_apply;
        sid = br.ReadUInt32();
    }
}
class toc_legion_notify_corps : toc_base
{
    public   notify_corps[]  list ;
    /// <summary>
    /// One element of the notification list, pairing a type string with a single corps record. Each
    /// element carries its own type, so one message can hold entries of different types.
    /// </summary>
    public class notify_corps 
    {
        public   string  type ;
        public   p_legion_corps_toc   corps ;
    }
    public override string Typ {
        get{ return "legion";}
    }
    public override string Key {
        get{ return "notify_corps";}
    }
    public override string Name {
        get{ return "toc_legion_notify_corps";}
    }
    public override int Id {
        get{ return 655380;}
    }
    public override void Load(BinaryReader br)
    {
        int list_len = br.ReadUInt16();
        notify_corps[] list_out = new notify_corps[list_len];
        for(int list_i=0;list_i<list_len;++list_i)
        {
            notify_corps _list = new notify_corps();
            _list.type = LoadString(br);
            // Each corps record is decoded right after its type string, using the eleven-field
            // corps layout.
            p_legion_corps_toc p_legion_corps_toc__list_corps = new p_legion_corps_toc();
            p_legion_corps_toc__list_corps.corps_id = br.ReadInt64();
            p_legion_corps_toc__list_corps.name = LoadString(br);
            p_legion_corps_toc__list_corps.leader_id = br.ReadInt64();
            p_legion_corps_toc__list_corps.leader_name = LoadString(br);
            p_legion_corps_toc__list_corps.leader_icon = br.ReadInt32();
            p_legion_corps_toc__list_corps.member_cnt = br.ReadInt32();
            p_legion_corps_toc__list_corps.logo_pannel = br.ReadInt32();
            p_legion_corps_toc__list_corps.logo_icon = br.ReadInt32();
            p_legion_corps_toc__list_corps.logo_color = br.ReadInt32();
            p_legion_corps_toc__list_corps.enter_time = br.ReadInt32();
            p_legion_corps_toc__list_corps.legion_post = br.ReadInt32();
            _list.corps = p_legion_corps_toc__list_corps;
            list_out[list_i] = _list;
        }
        list = list_out;
        sid = br.ReadUInt32();
    }
}
class toc_legion_notify_infos : toc_base
{
    public   notify_info[]  list ;
    /// <summary>
    /// Each entry holds a key plus both a string value and an int value. Load reads both values for
    /// every entry, so both are always present on the wire.
    /// </summary>
    public class notify_info 
    {
        public   string  key ;
        public   string  str_val ;
        public   int  int_val ;
    }
    public override string Typ {
        get{ return "legion";}
    }
    public override string Key {
        get{ return "notify_infos";}
    }
    public override string Name {
        get{ return "toc_legion_notify_infos";}
    }
    public override int Id {
        get{ return 655381;}
    }
    public override void Load(BinaryReader br)
    {
        // The entry count is a UInt16. Per entry, the reads go key, then str_val, then int_val.
        int list_len = br.ReadUInt16();
        notify_info[] list_out = new notify_info[list_len];
        for(int list_i=0;list_i<list_len;++list_i)
        {
            notify_info _list = new notify_info();
            _list.key = LoadString(br);
            _list.str_val = LoadString(br);
            _list.int_val = br.ReadInt32();
            list_out[list_i] = _list;
        }
        list = list_out;
        sid = br.ReadUInt32();
    }
}
class toc_legion_notify_logs : toc_base
{
    public   p_legion_log_toc[]  list ;
    
    public override string Typ {
        get{ return "legion";}
    }
    public override string Key {
        get{ return "notify_logs";}
    }
    public override string Name {
        get{ return "toc_legion_notify_logs";}
    }
    public override int Id {
        get{ return 655382;}
    }
    public override void Load(BinaryReader br)
    {
        // A UInt16 count is followed by that many log entries. The per-entry order must match
        // toc_legion_data.log_list.
        int list_len = br.ReadUInt16();
        p_legion_log_toc[] list_out = new p_legion_log_toc[list_len];
        for(int list_i=0;list_i<list_len;++list_i)
        {
            p_legion_log_toc _list = new p_legion_log_toc();
            _list.log_type = LoadString(br);
            _list.opr_name = LoadString(br);
            _list.opr_post = br.ReadInt32();
            _list.name = LoadString(br);
            _list.log_time = br.ReadInt32();
            _list.param = br.ReadInt32();
            list_out[list_i] = _list;
        }
        list = list_out;
        // As in every other message here, sid is read after the list.
        sid = br.ReadUInt32();
    }
}

/*
 * Decodes a corpsmatch vote_result message into two jagged int arrays, votes_num and corps_num,
 * then reads sid last. The fields carry no tags, so Load must read them in exactly this order.
 */
using UnityEngine;
using System.IO;
class toc_corpsmatch_vote_result : toc_base
{
    public   int[][]  votes_num ;
    public   int[][]  corps_num ;
    
    public override string Typ {
        get{ return "corpsmatch";}
    }
    public override string Key {
        get{ return "vote_result";}
    }
    public override string Name {
        get{ return "toc_corpsmatch_vote_result";}
    }
    public override int Id {
        get{ return 524297;}
    }
    public override void Load(BinaryReader br)
    {
        // Each outer and inner array is preceded by an unsigned 16-bit count, so there are at most
        // 65535 rows of up to 65535 values each. A count of 0 yields an empty array rather than
        // null. For example, counts 2, then 3 and 0, give one row of three Int32 values and one
        // empty row.
        int votes_num_1_len = br.ReadUInt16();
        int[][] votes_num_1_out = new int[votes_num_1_len][];
        for(int votes_num_1_i=0;votes_num_1_i<votes_num_1_len;++votes_num_1_i)
        {
            int votes_num_2_len = br.ReadUInt16();
            int[] votes_num_2_out = new int[votes_num_2_len];
            for(int votes_num_2_i=0;votes_num_2_i<votes_num_2_len;++votes_num_2_i)
            {
                votes_num_2_out[votes_num_2_i] = br.ReadInt32();
            }
            votes_num_1_out[votes_num_1_i] = votes_num_2_out;
        }
        // votes_num is assigned only after every row has been read. If BinaryReader throws
        // EndOfStreamException partway through, votes_num keeps its previous value.
        votes_num = votes_num_1_out;
        int corps_num_1_len = br.ReadUInt16();
        int[][] corps_num_1_out = new int[corps_num_1_len][];
        for(int corps_num_1_i=0;corps_num_1_i<corps_num_1_len;++corps_num_1_i)
        {
            int corps_num_2_len = br.ReadUInt16();
            int[] corps_num_2_out = new int[corps_num_2_len];
            for(int corps_num_2_i=0;corps_num_2_i<corps_num_2_len;++corps_num_2_i)
            {
                corps_num_2_out[corps_num_2_i] = br.ReadInt32();
            }
            corps_num_1_out[corps_num_1_i] = corps_num_2_out;
        }
        corps_num = corps_num_1_out;
        sid = br.ReadUInt32();
    }
}

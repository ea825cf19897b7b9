/*
 * Frames messages on a socket with a two-byte big-endian length prefix. TryRecvPack polls without
 * blocking and keeps partial progress in m_recvBuf, m_recvLen and m_recvHead across calls, reading
 * the header and then the body; Send blocks and writes prefix and payload together.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

/// <summary>
/// Net消息包-接收/发送
/// </summary>
class CNetPacker
{
	const int PackHeadSize = 2;
    protected int m_recvLen = 0;
    protected System.Net.Sockets.Socket m_sk;
    public bool Connected
    {
        get
        {
			return m_sk.Connected;
        }
    }
    public byte[] RecvBuf
    {
        get
        {
            return m_recvBuf;
        }
    }
    /// <summary>
    /// Header and body are both read to offset 0, so the body overwrites the header.
    /// </summary>
    protected byte[] m_recvBuf = new byte[65536];
	protected int m_bufSize = PackHeadSize;
	protected bool m_recvHead = true;
    
	public CNetPacker(System.Net.Sockets.Socket socket)
    {
		m_sk = socket;
    }

    public void Close()
    {
        try
        {
            if (m_sk.Connected)
            {
                m_sk.Shutdown(SocketShutdown.Both);
            }
        }
		catch
		{
		}
        m_sk.Close();
    }

    /// <summary>
    /// 接收数据,非阻塞
    /// </summary>
    /// <param name="len"></param>
    /// <returns></returns>
    public bool TryRecvPack(out int len)
    {
		len = 0;
		if (m_recvHead)//包头
		{
			if (!_RecvBuf())
				return false;

			int bufByteSize = 0;
			// Big-endian decode: header bytes 0x01 0x2C give (1 << 8) + 44 = 300.
			for (int i = 0; i < PackHeadSize; i++)
			{
				bufByteSize = (bufByteSize << 8) + m_recvBuf[i];
			}
			m_bufSize = bufByteSize;
			m_recvLen = 0;
			m_recvHead = false;			
		}

		// Continues into the body in the same call; a zero-length body completes here at once.
		if (!_RecvBuf())//包体
			return false;

		len = m_bufSize;

		// Reset for the next header; the caller must read RecvBuf before the next call overwrites
		// it.
		m_bufSize = PackHeadSize;
		m_recvLen = 0;
		m_recvHead = true;			

		return true;
    }

    /// <summary>
    /// 发送数据,阻塞
    /// </summary>
    /// <param name="buf"></param>
    /// <returns></returns>
    public bool Send(byte[] buf)
    {
        if (!m_sk.Connected) return false;
        int buflen = buf.Length;
        byte[] sendbyte = new byte[PackHeadSize+buf.Length];
        // Writes the length lowest byte last: 300 becomes 0x01 0x2C.
        for (int i = PackHeadSize-1; i >= 0; i--)
        {
            sendbyte[i] = (byte)buflen;
            buflen >>= 8;
        }
        buf.CopyTo(sendbyte, PackHeadSize);
        try
        {
            m_sk.Send(sendbyte);
        }
        catch (SocketException)
        {
            return false;
        }
        return true;
    }

    protected bool _RecvBuf()
    {
		int bufAvaiSize = m_bufSize - m_recvLen;
		if (bufAvaiSize <= 0)//所需的剩余长度 等于0， 说明已经接收完了。
			return true;

		if (!m_sk.Connected) 
			return false;		
		if (!m_sk.Poll(0, SelectMode.SelectRead))
			return false;
		int bytesAvail = m_sk.Available;	
		// A readable poll with nothing available means the peer closed the connection.
		if (bytesAvail <= 0)
		{
			m_sk.Close();
			return false;
		}
				
        // Reads no more than the current stage still needs, so bytes of the next frame stay in the
        // socket.
        m_recvLen += m_sk.Receive(m_recvBuf, m_recvLen, Math.Min(bytesAvail, bufAvaiSize), SocketFlags.None);
		return m_recvLen >= m_bufSize;//只有接收到足够的长度，才返回真
    }

    /// <summary>
    /// 等待是否可读,ms阻塞等待时间
    /// </summary>
    /// <returns></returns>
    public bool WaitRead(int ms)
    {
        return m_sk.Poll(ms * 1000, SelectMode.SelectRead);
    }
}

/*
 * Keeps one TCP connection to a game server, turning received bytes into protocol messages and
 * writing outgoing messages with a length and checksum header. BeginConnect opens the socket and
 * arms a timeout, and the connect callback starts an asynchronous receive. Each receive callback
 * appends to mRecvBuff, cuts out every complete packet, decodes it into an m_hdr and queues it
 * under a lock, and another caller drains that queue with RecvMessage. Assignments to state drive
 * connectedCall: CONNECTED reports true, while CONNECT_FAILURE and TIME_OUT report false.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Engine;
using Game;

//用来和服务器进行连接的socket类 主要用来进行连接
//连接建立后主要进行消息的发送和接收
public class NetSocket : IDisposable {
	
	//网络连接状态
	public enum SOCKET_STATE : int{
		UNKNOW = 0,
		CONNECTING = 1,
		CONNECTED = 2,
		DISCONNECT = 3,
		TIME_OUT = 4,
		CONNECT_FAILURE = 5,
		RELEASE = 6,
	}

	public Action<bool> connectedCall;
	/// <summary>
	/// 接收数据缓冲区.
	/// </summary>
	byte[] mRecvBuff = new byte[1024 * 64 - 1];

	//数据缓冲区
	byte[] destinationArray = new byte[1024 * 64 - 1];
	Socket mSocket;

	int mRecvPosition = 0;

	List<m_hdr> mRecvQueue = new List<m_hdr>();
	
	ushort messageSeq;

	ushort id;
	
	SOCKET_STATE mState = SOCKET_STATE.UNKNOW;

	int CONNECT_TIME_OUT = 10000;
	
	int connectTimeOutTimer = 0;

	//发送的消息内容
	public m_hdr currentSendMessage;

	public string ip;

	public int port;

	protected void ConnectCallBack(bool connected){
		connectedCall(connected);
	}

	public SOCKET_STATE state {
		get {
			return mState;
		}
		set{
			// Entering CONNECTING cancels a previous attempt's pending timeout so it cannot fire
			// on the new socket.
			if(connectTimeOutTimer>0&&value == SOCKET_STATE.CONNECTING){
				TimerManager.get(0).clearTimer(connectTimeOutTimer);
				connectTimeOutTimer = 0;
			}
			mState = value;
			if(mState == SOCKET_STATE.CONNECTED)
			{
				ConnectCallBack(true);
			}
			else if (mState == SOCKET_STATE.CONNECT_FAILURE || mState == SOCKET_STATE.TIME_OUT)
			{
				ConnectCallBack(false);
			}
			
		}
	}

	/// <summary>
	/// socket 开始连接.
	/// </summary>
	/// <param name="ip">ip地址</param>
	/// <param name="port">Port.端口.</param>
	public void BeginConnect(string ip, int port) {
		if (mSocket != null) {
			DisConnect();
		}

		try {
			this.ip = ip;
			this.port = port;
			mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream,ProtocolType.Tcp);
			this.state = SOCKET_STATE.CONNECTING;	
            // The AsyncCallback overload of ConnectCallBack is the one passed here. The socket
            // goes along as state so the callback can tell a stale attempt from the current one.
            mSocket.BeginConnect(ip, port, ConnectCallBack, mSocket);
            // If the attempt is still CONNECTING when the timer fires, the socket is closed and
            // TIME_OUT reports false through connectedCall.
            connectTimeOutTimer = TimerManager.get(0).setTimeout((uint id) => {
            	if(state == SOCKET_STATE.CONNECTING){
            		mSocket.Close();
                	state = SOCKET_STATE.TIME_OUT;
            	}
            }, 5000);
		} catch (Exception ex) {
			TraceException (ex);
			state = SOCKET_STATE.CONNECT_FAILURE;
		}
	}
    Socket CreateSocket(string host)
    {
        IPAddress serverAddress;
        if(IPAddress.TryParse(host, out serverAddress)){
            // host是IP
        }else{
            // host是域名
            try
            {
                GLogger.Log("use ipv6");
                IPHostEntry info = Dns.GetHostEntry(host);
                // Taking the address family from the first resolved address lets the socket be
                // IPv6 when DNS returns an IPv6 address. A failed lookup returns null.
                serverAddress = info.AddressList[0];
            }catch(Exception err){
                GLogger.LogError(string.Format("dns 解析失败 host:{0} {1}", host, err.StackTrace));
                return null;
            }
        }
        return new Socket(serverAddress.AddressFamily,SocketType.Stream, ProtocolType.Tcp);

    }

	/// <summary>
	/// 连接回调方法.
	/// </summary>
	/// <param name="ar">异步操作.</param>
	void ConnectCallBack(IAsyncResult ar) {
		try {
			Socket s = ar.AsyncState as Socket;
			// A callback from an earlier socket, or one arriving after a timeout or disconnect, is
			// ignored.
			if(mState == SOCKET_STATE.CONNECTING && s == mSocket){
				s.EndConnect(ar);
				if (IsConnected()) {

					mRecvPosition = 0;
					// Receiving is armed before CONNECTED is assigned, so the receive loop is
					// already running when connectedCall hears true.
					if (!RecvMessageFromSocket ()) {
						DisConnect ();
						this.state = SOCKET_STATE.CONNECT_FAILURE;
						return;
					}
					this.state = SOCKET_STATE.CONNECTED;
				}
			}
		} catch (Exception ex) {
			TraceException(ex);
			this.state = SOCKET_STATE.CONNECT_FAILURE;
		}
	}

	public void DisConnect() {
		messageSeq = 0;
		// Shutdown and Disconnect run only on a live connection, while Close and the resets below
		// run in every case. messageSeq restarts so the next connection numbers its messages from
		// 0.
		if (IsConnected()) {
			try {
				try{
					mSocket.Shutdown(SocketShutdown.Both);
				}catch(Exception e){
					GLogger.LogException(e);
				}
			} finally {
				if (mSocket != null) {
					mSocket.Disconnect(false);
				}
				TraceLog("Socket连接断开");
				this.state = SOCKET_STATE.DISCONNECT;
			}
		}
		if (mSocket != null) {
			mSocket.Close();
		}
		mSocket = null;
		mRecvPosition = 0;
	}

	/// <summary>
	/// Determines whether this instance is connected.
	/// </summary>
	/// <returns><c>true</c> if this instance is connected; otherwise, <c>false</c>.</returns>
	public bool IsConnected() {
		if (mSocket == null) {
			return false;
		}
		// 判断网络还通不通
		return mSocket.Connected;
	}

	/// <summary>
	/// Recvs the message from socket.
	/// </summary>
	/// <returns><c>true</c>, if message from socket was recved, <c>false</c> otherwise.</returns>
	bool RecvMessageFromSocket() {
		if (mSocket != null) {
			try {
				SocketError error;
				// Receives into the free tail of mRecvBuff, so partial packets from earlier reads
				// stay at the front.
				mSocket.BeginReceive(mRecvBuff, mRecvPosition, mRecvBuff.Length - mRecvPosition, 0, out error, RecvCallBack, this);
				if (error != SocketError.Success) {
					TraceError("socket Receive message failure " + error);
					return false;
				}
				return true;
			} catch (Exception ex) {
				TraceException(ex);
				return false;
			}
		}
		return false;
	}

	public void CloseRev(){
		if (mSocket != null) {
			mSocket.Close();
		}
	}

	/// <summary>
	/// Recv the 回调.
	/// </summary>
	/// <param name="ar">异步操作.</param>
	void RecvCallBack(IAsyncResult ar) {
		int readLen = 0;
		try {
			SocketError error;
			readLen = mSocket.EndReceive(ar, out error);
		} catch (System.Exception ex) {
			if (IsConnected())
			{
				TraceError (ex.Message+"接受Socket数据回调时发生错误：" + ex.StackTrace);
			}
		}
		
		// Zero bytes means the peer closed. An exception in EndReceive also leaves readLen at
		// zero, so both cases end in DisConnect.
		if (readLen == 0) {
			DisConnect();
			return;
		}

		mRecvPosition += readLen;

		// One read can carry several packets. The loop decodes each complete one and stops when
		// ParseMessage finds only a partial packet or none.
		while (true) {
			ByteArray ba = null;
			try
			{
				if(!IsConnected())
				{
					break;
				}
				ba = ObjectPool.GetResetObject<ByteArray>();
			
				if (!ParseMessage(ref mRecvBuff, ref mRecvPosition, ref ba)) {
					ObjectPool.DisposeObject(ba);
					break;
				}
				DecodeByteArray (ba);
			}
			catch(Exception e)
			{
				TraceException (e);
				break;
			}
		}
		// Re-arms the receive for the next chunk, and drops the connection if that fails.
		if (!RecvMessageFromSocket()) {
			DisConnect();
        }
	}
	void DecodeByteArray(ByteArray byteArray)
	{
		if (byteArray == null) {
			return;
		}

		// Header layout read here: a short length, a short compression flag, then protocol and
		// sub-protocol bytes that select the message type.
		byteArray.Position = 0;
		
		byteArray.ReadShort();
		var hascompress = byteArray.ReadShort();
		
		if(hascompress != 0)
			byteArray.Uncompress();
		
		byte p = byteArray.ReadByte();
		byte m = byteArray.ReadByte();

		Type type = Game.pt_conf.GetProtocal(p, m);
		if(type == null) {
			GLogger.LogError("找不到协议类型：" + p + "," + m);
			return;
		}
		m_hdr message = ObjectPool.GetResetObject(type) as m_hdr;

        // Rewinding lets message.read consume the header fields itself.
        byteArray.Position = 0;
        try
        {
            message.read(byteArray);
        }
        catch (Exception err)
        {
            lock (mRecvQueue)

            {
                // A packet whose body fails to read is queued as null, so RecvMessage can return
                // null for it as well as for an empty queue.
                mRecvQueue.Add(null);
            }
            ObjectPool.DisposeObject(byteArray);
            GLogger.LogError(err.Message + "\n" + err.StackTrace);
            return;
        }
		//统计
		StatsManager.Instance.AddRevBytes(byteArray.Length);
		
		lock (mRecvQueue) {
			mRecvQueue.Add(message);
		}

		ObjectPool.DisposeObject(byteArray);
	}


	/// <summary>
	/// 解析buf成ByteArray.
	/// </summary>
	/// <returns><c>true</c>, if message was parsed, <c>false</c> otherwise.</returns>
	/// <param name="buff">Buff.</param>
	/// <param name="len">Length.</param>
	/// <param name="byteArray">Byte array.</param>
	bool ParseMessage(ref byte[] buff, ref int len, ref ByteArray byteArray) {

		// Fewer than 8 bytes cannot hold the header, so the method waits for more data.
		if (len < 8) {
			// 包大小 + 协议1 + 消协议2 最大公约数为8
			return false;
		}
		
		// The packet size is read from the first two bytes by BitConverter in the machine's byte
		// order. It counts the whole packet, header included, since exactly nSize bytes are
		// removed below.
		int nSize = System.BitConverter.ToUInt16(buff, 0);
		if (nSize < 3 || nSize > (1024*64 -1)) {
			DisConnect();
			TraceError("数据包大小过长或者较短导致断开连接size=" + nSize);
			return false;
		}
		
		// A packet that has not fully arrived stays in the buffer until a later receive completes
		// it.
		if (len < nSize) {
			return false;
		}

		if(!byteArray.CreateFromSocketBuff(buff)) {
			RemoveRecvBuff(ref buff, ref len, nSize);
			return false;
        }

		// The packet's bytes are removed whether or not CreateFromSocketBuff succeeded, so a bad
		// packet does not block the ones after it.
		RemoveRecvBuff(ref buff, ref len, nSize);
		return true;
	}

	void RemoveRecvBuff(ref byte[] buff, ref int nLen, int nSize) {
		// 处理buff大小包
		if (nSize <= nLen) {
			Array.Clear (destinationArray, 0, destinationArray.Length);
			// With nLen 100 and nSize 40, the 60 bytes after the packet move to index 0 and nLen
			// becomes 60.
			Array.Copy(buff, nSize, destinationArray, 0, (nLen - nSize));
			Array.Copy(destinationArray, 0, buff, 0, (nLen - nSize));
			nLen = nLen - nSize;
		}
		
	}

	ushort GetMessageId()
	{
		// Sequence numbers run from 0 to 29999. After 29999 is returned the counter holds 30000,
		// and the next call resets it and returns 0.
		if(messageSeq >= 30000){
			messageSeq = 0;	
		}
		id = messageSeq ;
		messageSeq ++;
		return id;
	}
	
	public bool Send(m_hdr message) {
		
		if (!IsConnected() || message == null) {
			return false;
		}
		ByteArray byteArray = ObjectPool.GetResetObject<ByteArray>();
		message.seq = GetMessageId();
		message.write (byteArray);
		ushort len = (ushort)byteArray.Length;
		
		byte[] sizeBytes = BitConverter.GetBytes(len);
		// The first two bytes are overwritten with the packet's total length, matching what
		// ParseMessage reads on receive.
		Array.Copy(sizeBytes, byteArray.Buff, 2);
		
		byte[] checkSumByte = BitConverter.GetBytes(GetCheckSum(byteArray.Buff, byteArray.Length));
		// The checksum goes into bytes 6 and 7. It is computed over the whole packet as it stands
		// after the length has been written.
		Array.Copy(checkSumByte, 0, byteArray.Buff, 6, 2);
		
		try {
			currentSendMessage = message;
			SocketError error;
			int sc = byteArray.Length;
			StatsManager.Instance.AddSendBytes(sc);
			// The ByteArray is passed as state so SendCallback can return it to the pool once the
			// send completes.
			mSocket.BeginSend(byteArray.Buff, 0, sc, 0, out error, SendCallback, byteArray);
			if (error!= SocketError.Success) {
				TraceError("消息发送失败："  + error); 
				DisConnect();
				return false;
			}
		} catch (System.Exception ex) {
			GLogger.LogException (ex);
			DisConnect();
			return false;
		}
		return true;
	}

	/// <summary>
	/// 计算CheckSum.
	/// </summary>
	/// <param name="buff">Buff.</param>
	/// <param name="size">Size.</param>
	ushort GetCheckSum(byte[] buff, int size) {
		
		// Sums little-endian 16-bit words, folds carries back into 16 bits, then inverts. Bytes 01
		// 02 03 give 0x0201 plus 0x0300 for the odd tail, which is 0x0501, and inverted that
		// becomes 0xFAFE.
		uint sum = 0;
		int i = 0;
		byte buf_0;
		byte buf_1;
		for (; i < size - 1; i += 2)
		{
			buf_0 = buff[i];
			buf_1 = buff[i+1];
			//一个字节数据有效，左移8位后与上一个字节相加
			sum += (uint)((uint)buf_1 << 8) + buf_0; 
		}

		if(i == (size-1))
		{
			byte buf = buff[i];
			sum += (uint)((uint)buf << 8);
		}

		// For example, a sum of 0x1FFFE folds to 1 + 0xFFFE = 0xFFFF.
		while (sum > 0xffff)
		{
			//确保sum是16位
			uint high = (sum >> 16);
			uint low = (uint)(sum & 0xffff);
			sum = high + low;
		}
        //取反
        sum = ~sum;
		sum &= 0xffff;
		return (ushort)sum;
	}

	void SendCallback(IAsyncResult ar) {
		// 发送完成
		try {
			ByteArray ba = ar.AsyncState as ByteArray;
			if (ba != null) {
				ObjectPool.DisposeObject(ba);
			}

			SocketError error;
			if (mSocket != null) {
				mSocket.EndSend(ar, out error);
			}
			currentSendMessage = null;
		} catch (Exception ex) {
			TraceError("socket="+mSocket+" ar="+ar+"发送Socket数据回调发生错误：" + ex.Message + "\n" + ex.StackTrace);
			DisConnect();
		}

	}
	
	#region 获取和发送消息
	public m_hdr RecvMessage() {
		// Locked because DecodeByteArray adds to this queue from the receive callback.
		lock (mRecvQueue) {
			if (mRecvQueue.Count == 0) {
				return null;
			}

			m_hdr message = mRecvQueue[0];
			mRecvQueue.RemoveAt(0);
			return message;
		}
	}

	public int MessageCount{
		get{
			return mRecvQueue.Count;
		}
	}

	public void Reset() {
		lock (mRecvQueue) {
			mRecvQueue.Clear();
		}
	}
	#endregion

	protected void TraceLog(string message) {
		if (mState != SOCKET_STATE.RELEASE) {
			GLogger.Log(message);
		}
	}
	
	protected void TraceError(string error) {
		GLogger.LogError(error);
	}

	protected void TraceException(System.Exception ex) {
		if (mState != SOCKET_STATE.RELEASE) {
			GLogger.LogException(ex);
		}
	}

	public void Dispose() {
        // Setting RELEASE first silences TraceLog and TraceException during the DisConnect that
        // follows.
        state = SOCKET_STATE.RELEASE;
		connectedCall = null;
		
		DisConnect();
		
		mRecvBuff = null;
		destinationArray = null;
		mSocket = null;
		mRecvQueue = null;
        currentSendMessage = null;
	}
}

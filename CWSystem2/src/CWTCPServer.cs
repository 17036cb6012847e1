using System;
using System.Net;
using System.Threading;
using System.Collections;
using System.Text;
using System.Net.Sockets;

namespace CWSystem2 
{

  /// <summary>
  /// Encapsulates a TCP/IP server.
  /// </summary>
  public class CWTCPServer 
  {
    /// <summary>
    /// The address info.
    /// </summary>
    private IPEndPoint theEndPoint;

    // Create a socket.
    private Socket theSocket = null;

    /// <summary>
    /// Shutdown flag - this boolean is set to true when
    /// StopService has been called.
    /// </summary>
    public bool IsClosing = false;

    /// <summary>
    /// Boolean flag denoting whether shutdown has completed.
    /// </summary>
    public bool HasClosed = false;

    /// <summary>
    /// Port number for this server to listen on.
    /// </summary>
    public int PortNumber = 23;
    
    /// <summary>
    /// Maximum number of concurrent connections.
    /// </summary>
    public int MaxConns = 10;
    
    /// <summary>
    /// Timeout value, in minutes.
    /// </summary>
    public int Timeout = 5;
    
    /// <summary>
    /// Last error que.  If any of the service's methods return an error,
    /// get the error message here.
    /// </summary>
    public string LastError = "";
    
    /// <summary>
    /// Log event.  Fire this event to enact logging.
    /// </summary>
    public event CWTCPLogEvent LogEvent = null;
    
    /// <summary>
    /// New connection event.  Set this event handler to respond to new connections.
    /// </summary>
    public event CWTCPConnectionEvent NewConnection = null;
    
    /// <summary>
    /// Close connection event.  Set this event handler to trap events where a connection is closed.
    /// </summary>
    public event CWTCPConnectionEvent CloseConnection = null;
    
    /// <summary>
    /// A running total of connections.
    /// </summary>
    public int ConnectionNumber = 0;
    
    /// <summary>
    /// Timeout/graceful exit thread - this thread monitors for timeouts and shutdowns.
    /// </summary>
    public Thread checkThread = null;
    
    /// <summary>
    /// Boolean run/stop service flag.
    /// </summary>
    public bool ServiceStarted = false;
    
    /// <summary>
    /// Array of CWTCPSocketData pointing to open connections.
    /// </summary>
    public ArrayList arrConns = new ArrayList();
    
    /// <summary>
    /// Callback for receipt of data.
    /// </summary>
    public AsyncCallback ReceiveDataCallback;
    
    /// <summary>
    /// Callback for accepting a connection.
    /// </summary>
    public AsyncCallback AcceptConnectionCallback;
    
    /// <summary>
    /// Event that is fired when data is received.
    /// </summary>
    public event CWTCPReceiveEvent ReceiveData = null;
      
    /// <summary>
    /// Welcome message. If this attribute is set to an empty string,
    /// no welcome message is sent.  By default, sends "+OK Welcome.".
    /// </summary>
    public string WelcomeMessage = "+OK Welcome.";
    
    /// <summary>
    /// Parameterless constructor for CWTCPServer.  You will need to set
    /// the PortNumber, MaxConnections and Timeout attributes before
    /// starting the service.
    /// </summary>
    public CWTCPServer() 
    {
    }

    /// <summary>
    /// Constructor that takes a port number as a parameter - 
    /// sets MaxConnections to 10 and Timeout to 5.
    /// </summary>
    /// <param name="TCP_port_number"></param>
    public CWTCPServer(int TCP_port_number) 
    {
      PortNumber = TCP_port_number;
    }

    /// <summary>
    /// Constructor - specifies all required connection parameters.
    /// </summary>
    /// <param name="TCP_port_number">TCP port number</param>
    /// <param name="Max_connections">Maximum concurrent connections</param>
    /// <param name="Timeout_period">Connection timeout period, in minutes</param>
    public CWTCPServer(int TCP_port_number, int Max_connections,
      int Timeout_period) 
    {
      PortNumber = TCP_port_number;
      MaxConns = Max_connections;
      Timeout = Timeout_period;
    }

		private void LogText(bool Received, string logText, CWTCPSocketData socket)
		{
			if (LogEvent != null)
			{
				CWTCPLogEventArgs logArgs = new CWTCPLogEventArgs(Received, logText, socket);
				LogEvent(this, logArgs);
			}
		}

    /// <summary>
    /// Starts the TCP/IP service.
    /// </summary>
    public CWTCPReturn StartService() 
    {
      if (ServiceStarted) return CWTCPReturn.Server_already_running;
      HasClosed = false;
      IsClosing = false;

      ReceiveDataCallback = new AsyncCallback(this.OnReceivedData);
      AcceptConnectionCallback = new AsyncCallback(this.OnNewAccept);

      // Create the EndPoint (IP address and port).
      try
      {
        theEndPoint = new IPEndPoint(IPAddress.Any, PortNumber);
      }
      catch ( Exception e)
      {
        LastError = e.Message;
        return CWTCPReturn.Unable_to_start_server;
      }

      try 
      {
        // Create the socket.
        theSocket = new Socket (theEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp );
        // SO_REUSEADDR
        theSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
        // Bind the it to the address/port.
        theSocket.Bind(theEndPoint);
      }
      catch (Exception f)
      {
        LastError = f.Message;
        return CWTCPReturn.Unable_to_start_server;
      }

      try 
      {
        ServiceStarted = true;
        // Start listening at the socket.
        theSocket.Listen(5);
        theSocket.BeginAccept(new AsyncCallback(AcceptConnectionCallback.Invoke), theSocket);

        // now create the checking thread
        ThreadStart start = new ThreadStart(CheckThread);
        checkThread = new Thread(start);
        checkThread.Start();
      }
      catch (Exception g)
      {
        LastError = g.Message;
        return CWTCPReturn.Unable_to_create_listen_thread;
      }
      return CWTCPReturn.OK;
    }

    /// <summary>
    /// Stops the TCP/IP service.
    /// </summary>
    public CWTCPReturn StopService()
    {
      if (!ServiceStarted) return CWTCPReturn.Server_not_running;
      // flag for shutdown
      IsClosing = true;
      
      // wait for shut-down to stop
      while (HasClosed == false) 
      {
        Thread.Sleep(2000);    
      }
      
      if (theSocket != null) theSocket.Close();
      theEndPoint = null;
      ServiceStarted = false;
      return CWTCPReturn.OK;
    }
    
    /// <summary>
    /// Sends a message to a specific open connection.
    /// </summary>
    /// <param name="message">Message to send</param>
    /// <param name="socket">Pointer to socket - calling ReceiveDataCallback.ReceivedSocket</param>
    public bool SendMessage(string message, CWTCPSocketData socket)
    {
      if (IsClosing) return false;
      return SendMessage(message, socket, false);
    }
    
    /// <summary>
    /// Sends a message to a specific open connection.  If third parameter (IsData) = true,
    /// the message text is not written to the log.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="socket"></param>
    /// <param name="IsData"></param>
    public bool SendMessage(string message, CWTCPSocketData socket, bool IsData)
    {
      if (IsClosing) return false;
      if (message.Length > 1) if (message.Substring(0, 1) == ".") message = "." + message;
      string messagetemp = message + "\r\n";
      Byte[] data = System.Text.Encoding.ASCII.GetBytes(messagetemp);
      socket.acceptSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 5000);
      int datasentlen;
      try
      {
        datasentlen = socket.acceptSocket.Send(data, 0, data.Length, SocketFlags.None);
      }
      catch
      {
        datasentlen = 0;
      }
      if (datasentlen < message.Length) return false;
      if (IsData) LogText(false, "<message data>", socket);
      else LogText(false, message, socket);
      return true;
    }
    
    /// <summary>
    /// Used to send byte message data back.
    /// </summary>
    public bool SendBytes(byte[] message, CWTCPSocketData socket)
    {
      if (IsClosing) return false;
      socket.acceptSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 5000);
      int datasentlen;
      try
      {
        datasentlen = socket.acceptSocket.Send(message, 0, message.Length, SocketFlags.None);
      }
      catch
      {
        datasentlen = 0;
      }
      if (datasentlen < message.Length) return false;
      LogText(false, "<data>", socket);
      return true;
    }
    
    /// <summary>
    /// Callback required for receiving messages on a thread.
    /// </summary>
    /// <param name="ar"></param>
    public void OnReceivedData(IAsyncResult ar) 
    {
      if (IsClosing) return;
      CWTCPSocketData rsd = (CWTCPSocketData)ar.AsyncState;
      int iRx  = 0 ;
      try 
      {
        iRx  = rsd.acceptSocket.EndReceive (ar);
      }
      catch (Exception)
      {
        lock (arrConns.SyncRoot)
        {
          if (!arrConns.Contains(rsd)) return;
          arrConns.Remove(rsd);
        }
        rsd.acceptSocket.Close();
        return;
      }
      rsd.lastActivity = DateTime.Now;
      bool keep = true;
      if (iRx > 0) 
      {
        rsd.readString += Encoding.ASCII.GetString(rsd.buffer, 0, iRx);
        int pos = 0;
	      while (pos > -1) {		
	        pos = rsd.readString.IndexOf("\n");
	        if (pos > -1) 
	        {
	          if (pos > 0) keep = ParseCommand(rsd.readString.Substring(0, pos+1), rsd);
	          if (pos < rsd.readString.Length-1) rsd.readString = rsd.readString.Substring(pos+1);
	          else rsd.readString = "";
	        }
        }
        if (keep) rsd.acceptSocket.BeginReceive(rsd.buffer, 0, rsd.buffer.Length, SocketFlags.None, ReceiveDataCallback, rsd);
      }
      else if (rsd.readString.Length > 1) 
      {
        ParseCommand(rsd.readString, rsd);
        keep = false;
      }
      else 
      {
        keep = false;
      }
	    if (keep) rsd.lastActivity = DateTime.Now;
	    else KillConnection(rsd);
    }

    public void KillConnection(CWTCPSocketData rsd)
    {
      lock (arrConns.SyncRoot)
      {
        int index = arrConns.IndexOf(rsd);
        if (index > -1) arrConns.RemoveAt(index);
        else return;
      }
      LogText(true, "Closed connection (" + rsd.ConnectionNumber.ToString() +").", rsd);
      if (CloseConnection != null)
      {
        CWTCPConnectionEventArgs confirmArgs = new CWTCPConnectionEventArgs(rsd.ConnectionNumber, rsd.acceptSocket.RemoteEndPoint.ToString(), rsd);
        CloseConnection(this, confirmArgs);
      }
      rsd.acceptSocket.Shutdown(SocketShutdown.Both);
      rsd.acceptSocket.Close();
    }

    /// <summary>
    /// Sets the data mode for reading.
    /// </summary>
    /// <param name="rsd"></param>
    /// <param name="DataMode"></param>
    public void SetDataMode(CWTCPSocketData rsd, bool DataMode)
    {
      rsd.DataMode = DataMode;
    }

    public bool ParseCommand(string command, CWTCPSocketData rsd) 
    {
      bool keepconnection = true;

      if (rsd.DataMode)    // parse data messages
      {
        if (rsd.emailString == "")
        {
          LogText(true, "<data>", rsd);
        }
        if (command.Length < 1) return true;        
        if (command.Length >= 3) if (command.Substring(0,3) == ".\r\n") 
        {
          if (ReceiveData != null) keepconnection = DoReceiveData(rsd, rsd.emailString);
          rsd.DataMode = false;
        }
        rsd.emailString += command;
        return keepconnection;
      }
      
      // else parse for commands
    	string cmd = command.Replace("\n", "");
    	cmd = cmd.Replace("\r", "");
    	LogText(true, cmd, rsd);
      return DoReceiveData(rsd, cmd);
    }

    private bool DoReceiveData(CWTCPSocketData rsd, string Data)
    {
      if (ReceiveData != null)
      {
        CWTCPReceiveEventArgs recvArgs = new CWTCPReceiveEventArgs(rsd, rsd.acceptSocket.RemoteEndPoint.ToString(), Data);
        if (Data == "QUIT") recvArgs.KillConnection = true;
        ReceiveData(this, recvArgs);
        return !recvArgs.KillConnection;
      }
      return true;
    }

    public void OnNewAccept(IAsyncResult ar) 
    {
      if (IsClosing) return;
      Socket scRec = (Socket)ar.AsyncState;
      Socket scAccept = scRec.EndAccept(ar);
      bool Allowed = true;
      CWTCPSocketData rsd = new CWTCPSocketData();
      rsd.acceptSocket = scAccept;
      ConnectionNumber ++;
      rsd.ConnectionNumber = ConnectionNumber;
    	rsd.IPAddress = scAccept.RemoteEndPoint.ToString();
      if (NewConnection != null) 
      {
        CWTCPConnectionEventArgs confirmArgs = new CWTCPConnectionEventArgs(ConnectionNumber, rsd.IPAddress, rsd);
        NewConnection(this, confirmArgs);
        Allowed = confirmArgs.Allow;
      }
      if (Allowed) 
      {
  	    LogText(true, "New connection (" + rsd.ConnectionNumber.ToString() + ") requested from " + rsd.IPAddress, rsd);
      }
      scRec.BeginAccept(AcceptConnectionCallback, scRec);
      bool MessageSent = true;
      if (Allowed && arrConns.Count >= MaxConns) 
      {
        Allowed = false;
        MessageSent = false;
      }
      if (!Allowed) 
      {
        if (MessageSent) 
        {
          SendMessage("-ERR Connection denied.", rsd);
      	  LogText(true, "Connection (" + rsd.ConnectionNumber.ToString() + ") closed: denied by application.", rsd);
      	}
        else 
        {
          SendMessage("-ERR Maximum connections exceeded. Please try again later.", rsd);
      	  LogText(true, "Connection (" + rsd.ConnectionNumber.ToString() + ") closed: maximum connections exceeded.", rsd);
      	}
        scAccept.Shutdown(SocketShutdown.Both);
        scAccept.Close();
        return;      
      }
      lock (arrConns.SyncRoot) arrConns.Add(rsd);
      if (WelcomeMessage != "") 
      {
        if (!SendMessage(WelcomeMessage, rsd)) 
        {
          KillConnection(rsd);
          return;
        }
      }
      scAccept.BeginReceive(rsd.buffer, 0, rsd.buffer.Length, SocketFlags.None, ReceiveDataCallback, rsd);
    }
    
    public void CheckThread() 
    {
      int i;
      CWTCPSocketData rsd;
      while (!IsClosing) 
      {
        // watch for connection timeouts from stale connections
        lock (arrConns.SyncRoot)
        {
          for (i=0; i < arrConns.Count; i++) 
          {
            rsd = (CWTCPSocketData)arrConns[i];
            if (rsd.lastActivity < DateTime.Now.AddMinutes(-Timeout)) 
            {
      	      LogText(false, "Connection (" + rsd.ConnectionNumber.ToString() + ") timed out.", rsd);
              KillConnection(rsd);
              i--;
            }
          }
        }
        Thread.Sleep(2000);
      }
      // safe shutdown - close out all connections.	
      lock (arrConns.SyncRoot)
      {
        for (i=0; i < arrConns.Count; i++) 
        {
          rsd = (CWTCPSocketData)arrConns[i];
          LogText(false, "Connection (" + rsd.ConnectionNumber.ToString() + ") closed on shutdown.", rsd);
          KillConnection(rsd);
          i--;
        }
      }
      HasClosed = true;
    }
  }

  /// <summary>
  /// The generic delegate for connection events
  /// </summary>
  public delegate void CWTCPConnectionEvent(object sender, CWTCPConnectionEventArgs e);
  
  /// <summary>
  /// The generic delegate for logging events
  /// </summary>
  public delegate void CWTCPLogEvent(object sender, CWTCPLogEventArgs e);
  
  /// <summary>
  /// The generic delegate for receiving events
  /// </summary>
  public delegate void CWTCPReceiveEvent(object sender, CWTCPReceiveEventArgs e);
  
  /// <summary>
  /// Logging event arguments.
  /// </summary>
  public class CWTCPLogEventArgs
  {
    public bool Received = false;
    public string Text = "";
    public CWTCPSocketData SocketData = null;
    
    public CWTCPLogEventArgs()
    {
    }

    public CWTCPLogEventArgs(bool received, string text, CWTCPSocketData socket)
    {
      Received = received;
      Text = text;
      SocketData = socket;
    }
  }

  /// <summary>
  /// Connection event arguments.
  /// </summary>
  public class CWTCPConnectionEventArgs
  {
    /// <summary>
    /// Counter of which connection this is.
    /// </summary>
    public int ConnectionNumber = 0;
    
    /// <summary>
    /// IP address of the client.
    /// </summary>
    public string IPAddress = "";
    
    /// <summary>
    /// Allow the connection (only in use-able for a new connection event)
    /// </summary>
    public bool Allow = true;
    
    /// <summary>
    /// Pointer to the connection
    /// </summary>
    public CWTCPSocketData SocketData = null;
    
    public CWTCPConnectionEventArgs()
    {
    }

    public CWTCPConnectionEventArgs(int connectionNumber, string iPAddress, CWTCPSocketData socket)
    {
      ConnectionNumber = connectionNumber;
      IPAddress = iPAddress;
      SocketData = socket;
    }
  }
  
  /// <summary>
  /// Receiving event arguments.
  /// </summary>
  public class CWTCPReceiveEventArgs
  {
    public CWTCPSocketData SocketData = null;
    public string IPAddress = "";
    public string Data = "";
    public bool KillConnection = false;
    
    public CWTCPReceiveEventArgs()
    {
    }

    public CWTCPReceiveEventArgs(CWTCPSocketData socketData, string iPAddress, string data)
    {
      SocketData = socketData;
      IPAddress = iPAddress;
      Data = data;
    }
  }
  
  /// <summary>
  /// Socket data - passed into threads that accept requests.
  /// </summary>
  public class CWTCPSocketData
  {
    /// <summary>
    /// The main, listening socket.
    /// </summary>
    public Socket mainSocket = null;
    
    /// <summary>
    /// The accepting socket - where the connection is being sent.
    /// </summary>
    public Socket acceptSocket = null;
    
    /// <summary>
    /// String of all data received in connection.
    /// </summary>
    public string readString = "";
    
    /// <summary>
    /// Copy of readString, excluding status change commands.
    /// </summary>
    public string emailString = "";
    
    /// <summary>
    /// Main buffer for receiving messages.
    /// </summary>
    public byte[] buffer = new byte[1000];
    
    /// <summary>
    /// An incremental total of connections.
    /// </summary>
    public int ConnectionNumber = 0;
    
    /// <summary>
    /// IP address of the connected computer.
    /// </summary>
    public string IPAddress = "";

    /// <summary>
    /// Stores whatever object the client wants - e.g. end socket.
    /// </summary>
    public Object tag = null;
    
    /// <summary>
    /// Timestamp of last activity for this connection.
    /// </summary>
    public DateTime lastActivity = DateTime.Now;
    
    /// <summary>
    /// Simple mail send/receive status.
    /// </summary>
    public bool DataMode = false;
    
    /// <summary>
    /// Used to flag the closure of the mail server; disregard false value.
    /// </summary>
    public bool IsDone = false;
    
    /// <summary>
    /// Accessed via the New method.
    /// </summary>
    public CWTCPSocketData()
    {
      buffer.Initialize();
    }
  }
}

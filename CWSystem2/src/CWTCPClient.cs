using System;
using System.Net;
using System.Text;
using System.Net.Sockets;
using System.IO;

namespace CWSystem2 
{

  /// <summary>
  /// Encapsulates a TCP client.
  /// </summary>
  public class CWTCPClient 
  {
    /// <summary>
    /// Last error que.  If any of the service's methods return an error,
    /// get the error message here.
    /// </summary>
    public string LastError = "";

    /// <summary>
    /// Log event.  Fire this event to enact logging.
    /// </summary>
    public event CWTCPLogEvent LogEvent = null;

    private IPEndPoint ipep = new IPEndPoint(new IPAddress(0), 23);
    private IPAddress faddress = new IPAddress(0);
    private int fPortNumber = 23;
    private string fReceivedData = "";
    private byte[] fReceivedBytes = new byte[0];
    private Socket sendSkt = null;
    private byte[] ReceiveBuffer = new byte[0];

    /// <summary>
    /// Buffer used for receiving data.
    /// </summary>
    public byte[] buffer = new byte[10000];

    /// <summary>
    /// If true, Connect() waits for a welcome line from the server.
    /// </summary>
    public bool NeedWelcomeMessage = true;

    /// <summary>
    /// Returns the socket of the connection (needed for changing timeout options).
    /// </summary>
    public Socket socket 
    {
      get
      {
        return sendSkt;
      }
    }

    /// <summary>
    /// Returns the last message received from the server
    /// (only updated after GetMessage()).
    /// </summary>
    public string ReceivedData 
    {
      get 
      {
        return fReceivedData;
      }
    }
    
    /// <summary>
    /// Holds the last block of raw data received
    /// (only updated after GetBytes()).
    /// </summary>
    public byte[] ReceivedBytes
    {
      get 
      {
        return fReceivedBytes;
      }
    }

    /// <summary>
    /// Port number for the connection.
    /// </summary>
    public int PortNumber 
    {
      get 
      {
        return fPortNumber;
      }
      set 
      {
        fPortNumber = value;
        Disconnect();
        ipep = new IPEndPoint(faddress, fPortNumber);
      }
    }
    
    /// <summary>
    /// IP address for the connection.
    /// </summary>
    public IPAddress address 
    {
      get 
      {
        return faddress;
      }
      set 
      {
        faddress = value;
        Disconnect();
        ipep = new IPEndPoint(faddress, fPortNumber);
      }
    }
    
    /// <summary>
    /// Number of minutes to wait for a timeout (default 5).
    /// </summary>
    public int Timeout = 5;
    
    /// <summary>
    /// Returns true if the connection has been established.
    /// </summary>
    private bool Connected = false;

    /// <summary>
    /// Default parameterless constructor.
    /// </summary>
    public CWTCPClient () 
    {
    }

    /// <summary>
    /// Specifies the connection's address and port number; the timeout period stays at 5 minutes.
    /// </summary>
    /// <param name="IP_address">The connection's IP address</param>
    /// <param name="port_number">The connection's port number</param>
    public CWTCPClient (IPAddress IP_address, int port_number) 
    {
      address = IP_address;
      PortNumber = port_number;
    }

    /// <summary>
    /// Specifies the connection's address, port number and timeout period.
    /// </summary>
    /// <param name="IP_address">The connection's IP address</param>
    /// <param name="port_number">The connection's port number</param>
    /// <param name="timeout_period">How long a client will wait before timing out</param>
    public CWTCPClient(IPAddress IP_address, int port_number, int timeout_period) 
    {
      address = IP_address;
      PortNumber = port_number;
      Timeout = timeout_period;
    }
    
    /// <summary>
    /// Opens the TCP connection.
    /// </summary>
    /// <returns>CWTCPReturn enumerator with error status</returns>
    public CWTCPReturn Connect() 
    {
      if (Connected) return CWTCPReturn.Client_already_connected;
      try 
      {
        sendSkt = new Socket ( ipep.AddressFamily, SocketType.Stream, ProtocolType.Tcp );
        sendSkt.Connect(ipep);
      }
      catch(Exception e)
      {
        LastError = e.Message;
        if (sendSkt != null)
        {
          sendSkt.Close();
          sendSkt = null;
        }
	      return CWTCPReturn.Unable_to_create_socket;
      }
      if (NeedWelcomeMessage) 
      {
        try 
        {
          CWTCPReturn result = GetMessage(Timeout, sendSkt);
          if (result != CWTCPReturn.OK)
          {
            sendSkt.Close();
            sendSkt = null;
            return result;
          }
        }
        catch(Exception e) 
        { 
          LastError = e.Message;
          sendSkt.Close();
          sendSkt = null;
          return CWTCPReturn.Unable_to_connect;
        }
      }
      Connected = true;
      return CWTCPReturn.OK;
    }

    /// <summary>
    /// Closes the TCP connection.
    /// </summary>
    /// <returns>CWTCPReturn with error status</returns>
    public CWTCPReturn Disconnect() 
    {
      if (!Connected) return CWTCPReturn.Client_not_connected;
      CWTCPReturn result = CWTCPReturn.OK;
      sendSkt.Close();
      sendSkt = null;
      Connected = false;
      return result;
    }
    
    /// <summary>
    /// Sends a message to an open TCP connection.
    /// </summary>
    /// <param name="message">The message to send (adds "\r\n" automatically)</param>
    /// <returns>CWTCPReturn with error status</returns>
    public CWTCPReturn SendMessage(string message) 
    {
      if (message.Length > 1) if (message.Substring(0, 1) == ".") message = "." + message;
      message = message+"\r\n";
      Byte[] data = System.Text.Encoding.ASCII.GetBytes(message);
      try 
      {
        sendSkt.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 60000);
        if (sendSkt.Send(data, 0, data.Length, SocketFlags.None) > 0) return CWTCPReturn.OK;
        else return CWTCPReturn.Send_failed; 
      }
      catch (Exception e)
      {
        LastError = e.Message;
        return CWTCPReturn.Send_error;
      }
    }
    
    /// <summary>
    /// Returns true if the connection is open.
    /// </summary>
    /// <returns>Boolean</returns>
    public bool IsConnected() 
    {
      return Connected;
    }
    
    /// <summary>
    /// Retrieves a message from the server - waits "Timeout" minutes
    /// (default 5) before quitting.
    /// </summary>
    /// <returns>CWTCPReturn with error status</returns>
    public CWTCPReturn GetMessage() 
    {
      if (!Connected) return CWTCPReturn.Client_not_connected;
      return GetMessage(Timeout, sendSkt);
    }
    
    /// <summary>
    /// Whether a receive ended because its timeout ran out: TimedOut, or WouldBlock as Mono reports it.
    /// </summary>
    private static bool IsReceiveTimeout(Exception e)
    {
      SocketException se = e as SocketException;
      return se != null && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock);
    }
    
    private CWTCPReturn GetMessage(int timeouts, Socket theSkt) 
    {
      DateTime whenTimeout = DateTime.Now.AddMinutes(timeouts);
      StringBuilder output = new StringBuilder(100);
      int get = 0;
      byte last = (byte)0;
      while (true) 
      {
        get = 0;
        try 
        {
          theSkt.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, Math.Max(1, (int)(whenTimeout - DateTime.Now).TotalMilliseconds));
	        get = theSkt.Receive(buffer, 0, 1, SocketFlags.None);		
        }
        catch (Exception e)
        {
          if (IsReceiveTimeout(e)) break;
          LastError = e.Message;
	        return CWTCPReturn.Read_error;
        }
        if (get == 0) return CWTCPReturn.Disconnected_by_server;
        if (get > 0) 
        {
          if ((buffer[0] == (byte)'\n') && (last == (byte)'\r')) 
          {
            fReceivedData = output.ToString().Replace("\r", "");
            return CWTCPReturn.OK;		
          }
          else output.Append((char)buffer[0]);
          last = buffer[0];
          whenTimeout = DateTime.Now.AddMinutes(timeouts);
          continue;
        }
        else 
        {
          if (DateTime.Now >= whenTimeout) break;
        }
      }
      return CWTCPReturn.Timed_out;
    }
    
    /// <summary>
    /// Returns a fixed number of raw data bytes from an open connection.
    /// </summary>
    /// <param name="count"></param>
    /// <returns>CWTCPReturn with error status</returns>
    public CWTCPReturn GetBytes(int count) 
    {
      return GetBytes(count, Timeout, sendSkt);
    }
    
    private CWTCPReturn GetBytes(int count, int timeouts, Socket theSkt) 
    {
      fReceivedBytes = new byte[count];
      DateTime whenTimeout = DateTime.Now.AddMinutes(timeouts);
      int pos = 0;
      while (true) 
      {
        if (count <= 0) 
        {
	        fReceivedData = "";
	        return CWTCPReturn.OK;
        }
        int get = 0;
        int canget = count;
        if (canget > buffer.Length) canget = buffer.Length;
        try 
        {
          theSkt.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, Math.Max(1, (int)(whenTimeout - DateTime.Now).TotalMilliseconds));
          get = theSkt.Receive(fReceivedBytes, pos, canget, SocketFlags.None);	
          if (get == 0) return CWTCPReturn.Disconnected_by_server;
        }
        catch (Exception e) 
        {
          if (IsReceiveTimeout(e)) break;
          LastError = e.Message;
	        return CWTCPReturn.Read_error;
        }
        if (get > 0) 
        {
	        count -= get;
	        pos += get;
          whenTimeout = DateTime.Now.AddMinutes(timeouts);
	        continue;
        }
        else 
        {
          if (DateTime.Now >= whenTimeout) break;
        }
      }
      return CWTCPReturn.Timed_out;
    }
    
    /// <summary>
    /// Retrieves a data block from the connection.
    /// </summary>
    /// <returns>CWTCPReturn with error status</returns>
    public CWTCPReturn GetDataMessage() 
    {
      return GetDataMessage(Timeout, sendSkt);
    }
    
    private CWTCPReturn GetDataMessage(int timeouts, Socket theSkt) 
    {
      DateTime whenTimeout = DateTime.Now.AddMinutes(timeouts);
      string output = "";
      string prevstring = "xxx";
      bool bWeAreDone = false;
      while (!bWeAreDone) 
      {
        int get = 0;
        try 
        {
          theSkt.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, Math.Max(1, (int)(whenTimeout - DateTime.Now).TotalMilliseconds));
          get = theSkt.Receive(buffer, 0, buffer.Length, SocketFlags.None);
        }
        catch (Exception e) 
        {
          if (IsReceiveTimeout(e)) return CWTCPReturn.Timed_out;
          LastError = e.Message;
	        return CWTCPReturn.Read_error;
        }
        if (get > 0) 
        {
          string curString = Encoding.ASCII.GetString(buffer, 0, get);
          string testString = prevstring + curString;
          if (testString.IndexOf("\r\n.\r\n") > -1) bWeAreDone = true;
          output += curString;
          whenTimeout = DateTime.Now.AddMinutes(timeouts);
          if (curString.Length >= 5) prevstring = curString.Substring(curString.Length-5, 5);
          else if (output.Length >= 5) prevstring = output.Substring(output.Length-5, 5);
        }
        else return CWTCPReturn.Disconnected_by_server;
        if (DateTime.Now >= whenTimeout) return CWTCPReturn.Timed_out;
      }
      if (output.Length < 4) fReceivedData = ""; else fReceivedData = output.Substring(0, output.Length - 3);
      return CWTCPReturn.OK;
    }
    
    /// <summary>
    /// Returns the IPAddress for the specified string.
    /// </summary>
    /// <param name="Text"></param>
    /// <returns>IPAddress object</returns>
    public static IPAddress TextToIP(string Text)
    {
      string[] splitip = Text.Split(new char[] {'.'});
      if (splitip.Length != 4) return null;
      long output = 0;
      long num1 = CWString.StrToInt(splitip[0], -1);
      if (num1 < 0 || num1 > 255) return null;
      output += num1;
      long num2 = CWString.StrToInt(splitip[1], -1);
      if (num2 < 0 || num2 > 255) return null;
      num2 = num2 << 8;
      output += num2;
      long num3 = CWString.StrToInt(splitip[2], -1);
      if (num3 < 0 || num3 > 255) return null;
      num3 = num3 << 16;
      output += num3;
      long num4 = CWString.StrToInt(splitip[3], -1);
      if (num4 < 0 || num4 > 255) return null;
      num4 = num4 << 24;
      output += num4;
      return new IPAddress(output);      
    }
  }  
}

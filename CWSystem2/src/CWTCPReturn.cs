/*
 * Integer status codes for TCP client and server operations: OK is 0, and each value from 1 to 14
 * names one failure, such as timeout or server disconnect.
 */
using System.Net.Sockets;

namespace CWSystem2{
    public enum CWTCPReturn : int
    {
        OK = 0,
        Server_already_running = 1,
        Unable_to_start_server = 2,
        Unable_to_create_listen_thread = 3,
        Server_not_running = 4,
        Client_already_connected = 5,
        Unable_to_create_socket = 6,
        Unable_to_connect = 7,
        Client_not_connected = 8,
        Unable_to_send_quit = 9,
        Send_failed = 10,
        Send_error = 11,
        Read_error = 12,
        Timed_out = 13,
        Disconnected_by_server = 14
    }
}

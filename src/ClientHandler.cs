/*
 * A Unity IMGUI chat client that talks to a server over TCP. OnGUI draws a nickname field, a
 * message log and an input line, all shifted down by offset. Connect opens a connection to the
 * local machine, sends the nickname as the first message, then starts an asynchronous read loop
 * that appends each received chunk to message. Send writes the input line and clears it.
 */
using System;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using GameCore;

public class ClientHandler : MonoBehaviour
{
    private const int portNo = 500;

    private TcpClient _client;
    public String nickName = String.Empty;
    public String message = String.Empty;
    public int offset;
    public String sendMsg = String.Empty;
    byte[] data;

    void Start()
    {

    }
    void Update()
    {

    }
    void OnGUI()
    {
        nickName = GUI.TextField(new Rect(10, 10 + offset, 100, 20), nickName);
        message = GUI.TextArea(new Rect(10, 40 + offset, 300, 200), message);
        sendMsg = GUI.TextField(new Rect(10, 250 + offset, 210, 20), sendMsg);

        if (GUI.Button(new Rect(120, 10 + offset, 80, 20), "Connect"))
        {
            _client = new TcpClient();
            _client.Connect("127.0.0.1", portNo);
            // One buffer sized to the socket's receive buffer is reused by every read in the loop.
            data = new byte[_client.ReceiveBufferSize];
            // The nickname goes out before the read loop starts, so it is always the first text
            // the server receives.
            SendMessageD(nickName);
            _client.GetStream().BeginRead(data, 0, Convert.ToInt32(_client.ReceiveBufferSize), ReceiveMessage, null);
        }

        if (GUI.Button(new Rect(230, 250 + offset, 80, 20), "Send"))
        {
            SendMessageD(sendMsg);
            sendMsg = string.Empty;
        }
    }
    public void SendMessageD(string message)
    {
        try
        {
            //Get a stream object for writing.
            NetworkStream stream = this._client.GetStream();
            // ASCII encoding replaces any non-ASCII character with '?'.
            byte[] buffer = Encoding.ASCII.GetBytes(message);
            stream.Write(buffer, 0, buffer.Length);
            stream.Flush();
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
    }
    /// <summary>
    /// Runs as the BeginRead completion callback, which can be on a thread other than Unity's main
    /// thread.
    /// </summary>
    public void ReceiveMessage(IAsyncResult ar)
    {
        Debug.Log("CLIENT ReceiveMessage");
        try
        {
            int bytesRead = _client.GetStream().EndRead(ar);
            // A read of zero bytes means the remote side closed the stream; returning without
            // another BeginRead ends the loop.
            if (bytesRead < 1)
            {
                return;
            }
            Debug.Log(Encoding.ASCII.GetString(data, 0, bytesRead));
            message += Encoding.ASCII.GetString(data, 0, bytesRead);
            // Each read re-arms the next one, so the loop continues until a zero-byte read or an
            // exception.
            _client.GetStream().BeginRead(data, 0, Convert.ToInt32(_client.ReceiveBufferSize), ReceiveMessage, null);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
    }
}

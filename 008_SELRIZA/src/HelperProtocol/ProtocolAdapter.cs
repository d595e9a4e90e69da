/*
 * Carries ProtocolMessage objects over a connected socket as length-prefixed frames: four bytes
 * holding the JSON length in the machine's byte order, followed by the ASCII JSON. Start launches
 * a background thread that reads frames in a loop and raises OnMessageReceived for each parsed
 * message, while SendMessage may be called from other threads. A Mutex guards the shared socket
 * field between the reader, the senders and Stop. Stop clears that field, so later sends are
 * dropped and the loop exits. A read failure ends the loop, and the reader raises OnSocketFailed
 * once unless Stop caused the failure.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace SELRIZA.HelperProtocol
{
    public class ProtocolMessage
    {
        public MsgType Type { get; set; }
        public string Payload { get; set; }
        public ProtocolMessage() { }
    }

    public interface IProtocolAdapter
    {
        //Events
        event ProtocolMessageHandler OnMessageReceived;
        event SocketFailedHandler OnSocketFailed;

        void SendMessage(ProtocolMessage message);
        void Start();
        void Stop();
    }

    public delegate void ProtocolMessageHandler(ProtocolMessage message);
    public delegate void SocketFailedHandler(Exception ex);

    public class ProtocolAdapter : IProtocolAdapter
    {
        /// <summary>
        /// Guards the socket reference, not the blocking reads. The reader holds it only while
        /// checking for null, so Stop can take it and close the socket to break a pending Receive.
        /// </summary>
        private readonly Mutex socketMutex = new Mutex();
        private Socket socket;
        private Thread protocolThread;
        /// <summary>
        /// Set by Stop or by the reader after a failure. The reader checks it at the loop head and
        /// again in its catch, to tell a deliberate close from a real error.
        /// </summary>
        private bool stopThread;

        public event ProtocolMessageHandler OnMessageReceived;
        public event SocketFailedHandler OnSocketFailed;

        public ProtocolAdapter(Socket socket)
        {
            this.socket = socket;
        }

        ~ProtocolAdapter()
        {
            socketMutex.Dispose();
        }

        public void Start()
        {
            // With a null socket no reader starts, so OnMessageReceived never fires.
            if (socket != null)
            {
                protocolThread = new Thread(ProtocolThreadStart);
                protocolThread.Start();
            }
        }

        public void Stop()
        {
            try
            {
                socketMutex.WaitOne();
                // Set before closing, so that when the reader's blocked Receive fails on the
                // closed socket, its catch ends quietly instead of raising OnSocketFailed.
                stopThread = true;
                if (socket != null)
                {
                    socket.Close();
                    if (protocolThread != null)
                    {
                        //Since socket is closed, thread should stop soon
                        protocolThread.Join(1000);
                        // The reader gets up to one second to leave on its own before it is
                        // aborted.
                        if (protocolThread.IsAlive)
                        {
                            protocolThread.Abort();
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
            finally
            {
                // Cleared even when closing threw, so after Stop a call to Start starts nothing
                // and every SendMessage returns without sending.
                protocolThread = null;
                socket = null;
                socketMutex.ReleaseMutex();
            }
        }

        public void SendMessage(ProtocolMessage message)
        {
            try
            {
                // Non-ASCII characters are sent as JSON escapes, so the ASCII bytes keep them.
                var json = JsonConvert.SerializeObject(message, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
                // The character count serves as the byte count, which holds because the escaped
                // JSON is all ASCII and each char encodes to one byte. For a 20-char JSON, data is
                // 24 bytes and its first four carry 20.
                var length = json.Length;
                var data = new byte[length + 4];
                // BitConverter uses the machine's byte order, which is the same order
                // BitConverter.ToInt32 reads in GetMessageLength.
                var lengthBytes = BitConverter.GetBytes(length);
                var jsonBytes = Encoding.ASCII.GetBytes(json);
                for (var i = 0; i < 4; i++)
                {
                    data[i] = lengthBytes[i];
                }
                for (var i = 0; i < length; i++)
                {
                    data[i + 4] = jsonBytes[i];
                }
                try
                {
                    socketMutex.WaitOne();
                    // A null socket means Stop already ran, so the message is dropped and the
                    // finally still releases the mutex.
                    if (socket == null)
                    {
                        return;
                    }
                    socket.Send(data);
                }
                finally
                {
                    socketMutex.ReleaseMutex();
                }
            }
            catch (SocketException ex)
            {
                // Only SocketException is reported through this event; other exceptions from
                // serializing or sending reach the caller.
                OnSocketFailed?.Invoke(ex);
            }
        }

        private void ProtocolThreadStart()
        {
            while (!stopThread)
            {
                try
                {
                    socketMutex.WaitOne();
                    // The socket is only checked under the mutex and then read without it, so
                    // SendMessage is not blocked while this thread waits for data.
                    if (socket == null)
                    {
                        break;
                    }
                }
                finally
                {
                    socketMutex.ReleaseMutex();
                }
                try
                {
                    var length = GetMessageLength();
                    // A header that reads zero or negative has no body to read, so that frame is
                    // skipped.
                    if (length > 0)
                    {
                        var jsonBytes = ReceiveMessageBytes(length);
                        // Null means the peer closed partway through the body. The frame is
                        // dropped, and the next header read then throws, which ends the loop.
                        if (jsonBytes != null)
                        {
                            var jsonMessage = JsonConvert.DeserializeObject<ProtocolMessage>(Encoding.ASCII.GetString(jsonBytes, 0, jsonBytes.Length));
                            if (jsonMessage != null)
                            {
                                OnMessageReceived?.Invoke(jsonMessage);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, a malformed JSON frame included, ends the reader. A close
                    // caused by Stop is not reported.
                    if (!stopThread)
                    {
                        stopThread = true;
                        OnSocketFailed?.Invoke(ex);
                    }
                }
            }
        }

        private byte[] ReceiveMessageBytes(int length)
        {
            // Reads in chunks of at most 4096 bytes: a 10000-byte body takes reads of 4096, 4096
            // and 1808, or more reads if Receive returns fewer bytes per call.
            var buffer = new byte[Math.Min(length, 4096)];
            using (var stream = new MemoryStream())
            {
                while (stream.Length < length)
                {
                    var count = (int)Math.Min(buffer.Length, length - stream.Length);
                    var received = socket.Receive(buffer, 0, count, SocketFlags.None);
                    if (received == 0)
                    {
                        break;
                    }
                    stream.Write(buffer, 0, received);
                }
                // Returns the body only when exactly length bytes arrived; if the peer closes
                // first (Receive returns 0), the result is null.
                return stream.Length == length ? stream.ToArray() : null;
            }
        }

        private int GetMessageLength()
        {
            var lengthBytes = new byte[4];
            // The header may arrive in pieces, so receiving goes on until all four bytes are in.
            var received = 0;
            while (received < 4)
            {
                var count = socket.Receive(lengthBytes, received, 4 - received, SocketFlags.None);
                if (count == 0)
                {
                    // Zero bytes means the peer closed the connection, and throwing lets the
                    // reader's catch report that through OnSocketFailed.
                    throw new SocketException();
                }
                received += count;
            }
            return BitConverter.ToInt32(lengthBytes, 0);
        }
    }
}

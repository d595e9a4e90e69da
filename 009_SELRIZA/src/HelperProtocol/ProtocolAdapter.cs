/*
 * Frames ProtocolMessage objects over an already connected socket as a four-byte length followed
 * by that many bytes of ASCII JSON. Start launches a thread that reads frames one after another
 * and raises OnMessageReceived for each, while SendMessage writes frames from the caller's thread.
 * socketMutex guards the socket field among Stop, SendMessage and the loop's null check, but not
 * the blocking receives. Stop closes the socket to break a pending receive, and the loop then ends
 * without reporting a failure.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SELRIZA.HelperProtocol
{
    public class ProtocolAdapter : IProtocolAdapter
    {
        private Socket socket;
        private Thread protocolThread;
        /// <summary>
        /// Set by Stop, or by the loop itself on its first error; once it is true the loop exits
        /// and later errors go unreported.
        /// </summary>
        private bool stopThread = false;
        private readonly Mutex socketMutex = new Mutex();

        ~ProtocolAdapter()
        {
            socketMutex.Dispose();
        }

        public event ProtocolMessageHandler OnMessageReceived;
        public event SocketFailedHandler OnSocketFailed;

        public ProtocolAdapter(Socket socket)
        {
            this.socket = socket;
        }

        public void Start()
        {
            if (socket == null)
            {
                return;
            }
            protocolThread = new Thread(new ThreadStart(ProtocolThreadStart));
            protocolThread.Start();
        }

        public void Stop()
        {
            try
            {
                socketMutex.WaitOne();
                stopThread = true;
                if (socket != null)
                {
                    // Closing first makes a receive blocked on the reader thread throw, and
                    // because stopThread is already true that error is not reported as a failure.
                    socket.Close();
                    if (protocolThread != null)
                    {
                        protocolThread.Join(1000);
                        if (protocolThread.IsAlive)
                        {
                            protocolThread.Abort();
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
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
                string jsonString = JsonConvert.SerializeObject(message, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii });
                byte[] message_bytes = Encoding.ASCII.GetBytes(jsonString);
                // EscapeNonAscii leaves only ASCII characters, one byte each, so length equals
                // byte count; a 30-character JSON gives a 34-byte frame whose first four bytes
                // encode 30.
                int message_len = jsonString.Length;
                byte[] message_len_bytes = BitConverter.GetBytes(message_len);
                byte[] all_bytes = new byte[message_len + 4];

                for (int i = 0; i < 4; i++)
                {
                    all_bytes[i] = message_len_bytes[i];
                }
                for (int i = 0; i < message_len; i++)
                {
                    all_bytes[i + 4] = message_bytes[i];
                }

                try
                {
                    // Held for the send so Stop cannot close and clear the socket midway; the
                    // finally releases it on the early return too.
                    socketMutex.WaitOne();
                    if (socket == null)
                    {
                        return;
                    }
                    socket.Send(all_bytes);
                }
                finally
                {
                    socketMutex.ReleaseMutex();
                }
            }
            catch (SocketException e)
            {
                // Only SocketException is reported; other exceptions leave this method to the
                // caller.
                OnSocketFailed?.Invoke(e);
            }
        }

        private void ProtocolThreadStart()
        {
            while (!stopThread)
            {
                try
                {
                    // The socket is only checked under the lock; receiving happens outside it so
                    // SendMessage is not blocked while waiting for data.
                    socketMutex.WaitOne();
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
                    int len = GetMessageLength();
                    // A zero or negative length is skipped without reading a body, and the next
                    // four bytes are taken as a new header.
                    if (len > 0)
                    {
                        byte[] buffer = ReceiveMessage(len);
                        int read = buffer.Length;

                        if (read == len)
                        {
                            string jsonString = Encoding.ASCII.GetString(buffer, 0, read);
                            ProtocolMessage message = JsonConvert.DeserializeObject<ProtocolMessage>(jsonString);
                            if (message != null)
                            {
                                OnMessageReceived?.Invoke(message);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    if (!stopThread)
                    {
                        // Errors after Stop come from the closed socket and stay silent; otherwise
                        // the first error ends the loop and is reported once.
                        stopThread = true;
                        OnSocketFailed?.Invoke(e);
                    }
                }
            }
        }

        private byte[] ReceiveMessage(int len)
        {
            using (var stream = new MemoryStream())
            {
                // With len 20000 the requests are for 8192, 8192 and 3616 bytes when each receive
                // fills its request.
                byte[] chunk = new byte[Math.Min(len, 8192)];
                int remaining = len;
                while (remaining > 0)
                {
                    int read = socket.Receive(chunk, 0, Math.Min(remaining, chunk.Length), SocketFlags.None);
                    // Zero bytes means the peer closed the connection; throwing lets the loop
                    // report it through OnSocketFailed.
                    if (read == 0)
                    {
                        throw new SocketException();
                    }
                    stream.Write(chunk, 0, read);
                    remaining -= read;
                }
                return stream.ToArray();
            }
        }

        private int GetMessageLength()
        {
            byte[] buf = new byte[4];

            // The header may arrive in pieces, so receiving goes on until all four bytes are in.
            int received = 0;
            while (received < 4)
            {
                int read = socket.Receive(buf, received, 4 - received, SocketFlags.None);
                if (read == 0)
                {
                    throw new SocketException();
                }
                received += read;
            }

            return BitConverter.ToInt32(buf, 0);
        }
    }
}

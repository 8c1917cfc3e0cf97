/*
 * Carries jRemote requests and responses over a single TCP connection, optionally inside TLS and
 * with GZIP-compressed frames. Each constructor connects at once: connect opens the socket, wraps
 * it in an SslStream when the settings enable SSL, and builds one writer and one reader over the
 * same stream. Settings come from the info collection keys SSL, compression, compression_threshold
 * and CertDN, each read by its own helper that treats a missing collection or key as off, zero or
 * null. send and receive turn I/O failures into JRemoteException, and receive also turns a server
 * ErrorResponse into one.
 */
using System;
using System.Net.Security;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using System.Collections.Specialized;
using com.jalrovex.jremote.protocol;
using com.jalrovex.framework.io;
using com.jalrovex.jremote;
using System.IO;

namespace com.jalrovex.jremote.io
{

	public class JRemoteSocketConnection : AbstractJRemoteConnection
	{
		
		private TcpClient _socket = null;
		private JalroVexObjectWriter _writer = null;
		private JalroVexObjectReader _reader = null;
        /// <summary>
        /// Connection settings; a caller may pass null, which every helper checks.
        /// </summary>
        private NameValueCollection info;
		
		public JRemoteSocketConnection(System.String host, int port)

		{
			// Empty settings leave SSL and compression off.
			info = new System.Collections.Specialized.NameValueCollection();
			try
			{
				connect(host, port);
			}
			catch (System.IO.IOException e)
			{
				// Connection failures are rethrown with the host and port added; a
				// JRemoteException from connect passes through unchanged.
				throw new JRemoteException("Failed to connect to host [" + host + "], port [" + port + "]. " + e.Message);
			}
			catch (SocketException e)
			{
				throw new JRemoteException("Failed to connect to host [" + host + "], port [" + port + "]. " + e.Message);
			}
		}

		public JRemoteSocketConnection(System.String host, int port, System.Collections.Specialized.NameValueCollection info)

		{
	        // Null is allowed and behaves like an empty collection.
	        this.info = info;
			try
			{
				connect(host, port);
			}
			catch (System.IO.IOException e)
			{
				throw new JRemoteException("Failed to connect to host [" + host + "], port [" + port + "]. " + e.Message);
			}
			catch (SocketException e)
			{
				throw new JRemoteException("Failed to connect to host [" + host + "], port [" + port + "]. " + e.Message);
			}
		}

        /// <summary>
        /// Accepts only a certificate with no policy errors; in any other case it throws a
        /// JRemoteException naming the errors instead of returning false.
        /// </summary>
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }
            else
            {
                throw new JRemoteException("Certificate error: " + sslPolicyErrors);
            }
        }

        protected internal virtual void connect(System.String host, int port)
        {
            // Connects synchronously; an unreachable or unresolvable host raises SocketException,
            // which the constructor wraps.
            _socket = new TcpClient(host, port);
			System.IO.Stream netStream = null;

            if (isEnabledSSL())
            {
                SslStream ssl = new SslStream(_socket.GetStream(), false, new RemoteCertificateValidationCallback(ValidateServerCertificate), null);
                try
                {
                    // CertDN is passed as the target host name, which the server certificate must
                    // match for the handshake to succeed; a missing or empty value stops the
                    // connection before any handshake.
                    String certDN = getCertificateDN();
                    if ((certDN == null) || (certDN.Equals("")))
                    {
                        throw new JRemoteException("Invalid certificate issuer name.");
                    }
                    ssl.AuthenticateAsClient(certDN);
                }
                catch (AuthenticationException e)
                {
                    throw new JRemoteException("Authentication failed: " + e.Message);
                }
                netStream = ssl;
            }
            else
            {
                netStream = (_socket.GetStream());
            }

            // Writer and reader share the one stream; the compression settings only shape outgoing
            // frames, since the reader detects GZIP frames from their content.
            _writer = new StreamJalroVexObjectWriter(netStream, isEnabledCompression(), compressionThreshold());
            _reader = new JRemoteObjectReader(netStream, isEnabledCompression());
		}
		
		public override void  send(JRemoteRequest request)
		{
			try
			{
				// Each request is written and flushed as one complete frame.
				_writer.writeRootObject(request);
			}
			catch (System.IO.IOException e)
			{
				throw new JRemoteException("Failed to write message - " + e.Message);
			}
		}
		
		public override Response receive()
		{
			JalroVexSerializable o = null;
			Response response = null;
			
			try
			{
				o = _reader.readRootObject();
				// The server's error status and message are carried over into JRemoteException's
				// Error and Message.
				if (o is ErrorResponse)
				{
					throw new JRemoteException((ErrorResponse) o);
				}
				else
					response = (Response) o;
			}
			catch (System.IO.IOException e)
			{
				throw new JRemoteException("Failed to receive message - " + e.Message);
			}
			catch (JRemoteException)
			{
				// The server's own error goes on as it is.
				throw;
			}
            catch (System.Exception e)
            {
                // Anything else, such as a root object that is not a Response, becomes a
                // JRemoteException with the original message.
                throw new JRemoteException("Failed to receive message - " + e.Message);
            }
			
			// This is null when the server sends the Null type.
			return response;
		}
		
		public override void  close()
		{
			// Only the socket is closed here; the writer and reader are not.
			_socket.Close();
		}

        public bool isEnabledSSL()
        {
            bool sslEnabled = false;
            if (info != null)
            {
                String sslValue = info["SSL"];
                // Only a case-insensitive "true" enables it; values such as "yes" or "1" leave it
                // off.
                sslEnabled = ((sslValue != null) && sslValue.Equals("true", System.StringComparison.OrdinalIgnoreCase));
            }
            return sslEnabled;
        }

        public bool isEnabledCompression()
        {
            bool compressionEnabled = false;
            if (info != null)
            {
                String compressionValue = info["compression"];
                compressionEnabled = ((compressionValue != null) && compressionValue.Equals("true", System.StringComparison.OrdinalIgnoreCase));
            }
            return compressionEnabled;
        }

        public int compressionThreshold()
        {
            int threshold = 0;
            if (info != null)
            {
                try
                {
                    // A missing key gives 0 because Convert treats null as zero; e.g. "2048" gives
                    // 2048, while "abc" or "99999999999" fall back to 0 below.
                    threshold = Convert.ToInt32(info["compression_threshold"]);
                }
                catch (System.FormatException)
                {
                    threshold = 0;
                }
                catch (System.OverflowException)
                {
                    threshold = 0;
                }
            }
            return threshold;
        }

        public String getCertificateDN()
        {
            // This is null when there are no settings or no CertDN key, and connect rejects that
            // when SSL is on.
            String name = null;
            if (info != null)
            {
                name = info["CertDN"];
            }
            return name;
        }

	}
}

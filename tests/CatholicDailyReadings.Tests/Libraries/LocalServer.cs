/*
 * The constructor starts a listener on a free loopback port, creates a self-signed certificate
 * valid for one day either side of now when asked for HTTPS, builds Url from the bound port, and
 * starts the accept loop without awaiting it. Each accepted connection is handled by its own
 * ServeAsync call, which optionally negotiates TLS, reads the request line, skips the headers,
 * logs the target and answers from Pages with a 200 or 404 response. Dispose stops the listener,
 * which makes the accept loop end. Pages should be filled before requests arrive, since it is read
 * without a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace CatholicDailyReadings.Tests.Libraries;

// A small HTTP(S) server on 127.0.0.1 serving the pages a test holds, keyed by request target
// ("/path", or the absolute URI of a proxy request); any other target is 404.
public sealed class LocalServer : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port; the chosen port is read from LocalEndpoint.
    /// </summary>
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    /// <summary>
    /// Null means plain HTTP; ServeAsync checks it to decide whether to wrap the stream in TLS.
    /// </summary>
    private readonly X509Certificate2 _certificate;

    public Dictionary<string, string> Pages { get; } = new();
    public List<string> Requests { get; } = new();
    public string Url { get; }

    public LocalServer(bool selfSignedHttps = false)
    {
        _listener.Start();
        if (selfSignedHttps)
            _certificate = new CertificateRequest("CN=127.0.0.1", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        Url = $"{(selfSignedHttps ? "https" : "http")}://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}";
        _ = AcceptAsync();
    }

    /// <summary>
    /// Binds a free port, reads it, then releases it, so when the URL is returned nothing from this
    /// call listens there.
    /// </summary>
    public static string UnusedUrl()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
        listener.Stop();
        return url;
    }

    private async Task AcceptAsync()
    {
        while (true)
        {
            try
            {
                // Not awaited, so one slow client doesn't hold up accepting the next.
                _ = ServeAsync(await _listener.AcceptTcpClientAsync());
            }
            catch (Exception)
            {
                // Any failure ends the loop, including the one raised once Dispose stops the
                // listener.
                return;
            }
        }
    }

    private async Task ServeAsync(TcpClient client)
    {
        // The client is closed after one reply, as the Connection: close header says.
        using (client)
        {
            try
            {
                Stream stream = client.GetStream();
                if (_certificate != null)
                {
                    var ssl = new SslStream(stream);
                    await ssl.AuthenticateAsServerAsync(_certificate);
                    stream = ssl;
                }
                var reader = new StreamReader(stream);
                // The request line is split on spaces; for example, "GET /feed HTTP/1.1" gives
                // method "GET" at [0] and target "/feed" at [1].
                var request = (await reader.ReadLineAsync()).Split(' ');
                // Header lines are read and discarded up to the blank line; a request body is not
                // read.
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
                // Connections are served concurrently, so additions to Requests are locked.
                lock (Requests) Requests.Add(request[1]);
                var found = Pages.TryGetValue(request[1], out var page);
                var body = Encoding.UTF8.GetBytes(found ? page : "Not found");
                // Content-Length is the UTF-8 byte count of the body, not its character count.
                var head = $"HTTP/1.1 {(found ? "200 OK" : "404 Not Found")}\r\nContent-Type: text/html; charset=utf-8\r\n"
                           + $"Content-Length: {body.Length}\r\nConnection: close\r\n\r\n";
                await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
                // A HEAD request gets the headers only.
                if (request[0] != "HEAD")
                    await stream.WriteAsync(body);
                await stream.FlushAsync();
            }
            catch (Exception)
            {
                // a client that refused the certificate or went away
            }
        }
    }

    public void Dispose() => _listener.Stop();
}

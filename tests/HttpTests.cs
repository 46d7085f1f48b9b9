/*
 * Tests ClientAsyncHttp against throwaway loopback servers, counting callbacks in fields that
 * xUnit creates fresh for each test. RunFrames drives the object as the example does, with Request
 * and then Update once a frame, capped at ten seconds. The cases cover a 200 reply, a server that
 * never answers, a non-200 success, and a 404 run through Example.exe in a separate process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class HttpTests
{
    private string _body;
    /// <summary>
    /// Starting at -1 keeps an untouched code apart from the 0 and 1 that the callback gives.
    /// </summary>
    private int _code = -1;
    private int _calls;

    [Fact]
    public void OkReplyReachesCallbackAndObjectDestroysItself()
    {
        ClientAsyncHttp http = ClientAsyncHttp.Create(Serve("200 OK", "hello"), Callback);
        float before = Time.realtimeSinceStartup;
        string[] log = Capture.Lines(() => RunFrames(http));

        Assert.Equal(("hello", 0, 1), (_body, _code, _calls));
        // This goes through Object's ==, so a destroyed object equals null while the reference
        // itself stays usable, as the next line shows.
        Assert.True(http == null);
        Assert.InRange(http.GetRequestTime(), before, Time.realtimeSinceStartup);
        Assert.StartsWith("[request]:", log[0]);
        Assert.Matches(@"^\[response\]:.*elapsed:\d+ms", log[1]);
    }

    [Fact]
    public void SilentServerTimesOutOnceAfterAbort()
    {
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        // The listener accepts connections into its backlog but never replies, so only the 0.3 s
        // timeout can end the request.
        ClientAsyncHttp http = ClientAsyncHttp.Create("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", Callback, 0.3f);
        string[] log = Capture.Lines(() =>
        {
            RunFrames(http);
            // The extra Update and the wait give any second callback time to fire; _calls must
            // still be 1.
            Program.Send(http, "Update");
            Thread.Sleep(500);
        });

        // A timeout gives code 1 and an empty body.
        Assert.Equal((string.Empty, 1, 1), (_body, _code, _calls));
        Assert.True(http == null);
        Assert.Contains(log, line => line.Contains("TIME OUT"));
        Assert.Contains(log, line => line.StartsWith("GetRequestStreamCallback Failed!") && line.Contains("The request was canceled"));
        silent.Stop();
    }

    [Fact]
    public void NonOkStatusGivesEmptyBody()
    {
        ClientAsyncHttp http = ClientAsyncHttp.Create(Serve("204 No Content", ""), Callback);
        Capture.Lines(() => RunFrames(http));

        Assert.Equal((string.Empty, 0, 1), (_body, _code, _calls));
    }

    [Fact]
    public void ErrorStatusTimesOutAndTheExampleGoesOn()
    {
        // The example runs under mono as its own process; a 404 ends in code 1 after the 0.5 s
        // timeout, yet the process exits with 0.
        ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe") + " http " + Serve("404 Not Found", "") + " 0.5")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
        };
        using (Process example = Process.Start(start))
        {
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();

            Assert.Equal(0, example.ExitCode);
            Assert.Contains("code 1, body: ", output);
        }
    }

    private void Callback(string body, int code)
    {
        _body = body;
        _code = code;
        _calls++;
    }

    /// <summary>
    /// Sends the request, then Update once a frame, as the example does, until the callback fires.
    /// </summary>
    private void RunFrames(ClientAsyncHttp http)
    {
        http.Request();
        Stopwatch watch = Stopwatch.StartNew();
        // The ten-second cap keeps a request that never calls back from hanging the test.
        while (_calls == 0 && watch.Elapsed.TotalSeconds < 10)
        {
            Thread.Sleep(1000 / GameConst.GameFrameRate);
            Program.Send(http, "Update");
        }
    }

    /// <summary>
    /// A one-request server on 127.0.0.1 that answers with the status and body given.
    /// </summary>
    private static string Serve(string status, string body)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                // The request is read once, up to 4096 bytes, and its content is ignored.
                stream.Read(new byte[4096], 0, 4096);
                // Content-Length counts characters, which equals bytes only for ASCII bodies such
                // as these.
                byte[] reply = Encoding.UTF8.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                stream.Write(reply, 0, reply.Length);
            }
            listener.Stop();
        });
        // Port 0 lets the system pick a free port, which is read back here.
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
    }
}

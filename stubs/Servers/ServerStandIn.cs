// Stand-in for the score server (subscribe.php) and the reverse-geocoding server, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

namespace Servers
{
    public class Subscription
    {
        public string name, email, city;
    }

    public class ServerStandIn : IDisposable
    {
        // code, long name, latitude min/max, longitude min/max (rough boxes)
        static readonly (string code, string name, double lat0, double lat1, double lon0, double lon1)[] Countries =
        {
            ("FR", "France", 42.3, 51.1, -4.8, 8.2),
            ("DE", "Germany", 47.3, 55.1, 5.9, 15.0),
            ("IN", "India", 8.0, 35.5, 68.0, 97.4),
            ("US", "United States", 24.5, 49.4, -124.8, -66.9),
            ("AU", "Australia", -43.6, -10.7, 113.3, 153.6),
            ("BR", "Brazil", -33.7, 5.3, -73.9, -34.8),
        };

        readonly HttpListener listener = new HttpListener();
        public string Url { get; private set; }
        public List<Subscription> Subscriptions = new List<Subscription>();

        public ServerStandIn(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static int FreePort()
        {
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                var query = context.Request.QueryString;
                string path = context.Request.Url.AbsolutePath, answer;
                if (path.Contains("geocode")) answer = Geocode(query["latlng"] ?? "");
                else if (path.EndsWith("subscribe.php"))
                {
                    lock (Subscriptions)
                        Subscriptions.Add(new Subscription { name = query["name"], email = query["email"], city = query["city"] });
                    answer = "subscribed";
                }
                else { context.Response.StatusCode = 404; answer = "not found"; }
                byte[] body = Encoding.UTF8.GetBytes(answer);
                try { context.Response.OutputStream.Write(body, 0, body.Length); context.Response.Close(); }
                catch (Exception) { } // client gone or stand-in disposed mid-answer
            }
        }

        /// <summary>
        /// Only a country comes back, from the first rough box that holds the point, unlike a real
        /// reverse geocoder, which returns the full address. Input that is not two
        /// invariant-culture numbers gives ZERO_RESULTS.
        /// </summary>
        static string Geocode(string latlng)
        {
            string[] parts = latlng.Split(',');
            double lat, lon;
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon))
                foreach (var c in Countries)
                    if (lat >= c.lat0 && lat <= c.lat1 && lon >= c.lon0 && lon <= c.lon1)
                        return "<GeocodeResponse><status>OK</status><result><address_component><long_name>" + c.name
                            + "</long_name><short_name>" + c.code + "</short_name><type>country</type>"
                            + "</address_component></result></GeocodeResponse>";
            return "<GeocodeResponse><status>ZERO_RESULTS</status></GeocodeResponse>";
        }

        public void Dispose() { listener.Close(); }
    }
}

/*
 * Static client for the notifier web API. Each request method resets the ApiKey header, sends its
 * request over one shared HttpClient, and parses the reply body. A non-success status or any
 * exception yields the method's default (false, 0, or an empty list) instead of throwing, so
 * callers must treat those defaults as failure.
 */
using R2N2.Models;
using System.Net.Http.Headers;
using ZalreNia.Library;
using ZalreNia;
using Newtonsoft.Json;
using System.Net.Http;
using NudgeLeaf.Library;

namespace R2N2.Library
{
    public static class ApiRepos
    {
        static int customerID = 1;

        /// <summary>
        /// Route names are appended directly to this base, so an overriding URI needs its trailing
        /// slash for base plus "Event" to form the Event route.
        /// </summary>
        static string api_uri = Environment.GetEnvironmentVariable("NOTIFIER_API_URI") ?? "http://www.notifier-api.example/api/";

        /// <summary>
        /// Shared by every call; after CloseConnection disposes it, later calls land in the catch
        /// blocks and return their defaults.
        /// </summary>
        static HttpClient client = new HttpClient();

        static bool init = false;

        private static void AddApiKeyHeader()
        {
            // DefaultRequestHeaders.Add appends to an existing header, so removing it first keeps
            // a single ApiKey value across repeated calls.
            client.DefaultRequestHeaders.Remove("ApiKey");
            client.DefaultRequestHeaders.Add("ApiKey", "YOUR_API_KEY");
        }

        public static async Task<bool> SaveUserActionAsync(UserAction ua)
        {
            AddApiKeyHeader();

            bool ret = false;

            try
            {
                HttpResponseMessage response = await client.PostAsJsonAsync(api_uri + "UserAction", ua);

                if (response.IsSuccessStatusCode)
                {
                    // Body text such as "true" or "False" parses; any other text throws
                    // FormatException, which the catch turns into false.
                    ret = Convert.ToBoolean(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {

            }

            return ret;

        }

        public static async Task<int> SaveEventAsync(Event evnt)
        {

            AddApiKeyHeader();

            int ret = 0;

            try
            {
                HttpResponseMessage response = await client.PostAsJsonAsync(api_uri + "Event", evnt);

                if (response.IsSuccessStatusCode)
                {
                    // A body of "42" gives 42. Zero is also the failure value, and Form1 skips
                    // saving user actions while the event Id is 0.
                    ret = Convert.ToInt32(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {

            }

            return ret;
        }

        public static async Task<int> GetUserIDAsync(string userName)
        {
            AddApiKeyHeader();

            User usr = new User();

            usr.UserName = userName;
            // userName arrives already encrypted by Form1; the customer id comes from Globals.
            usr.CustomerId = Globals.GetCustomerId();

            int ret = 0;

            try
            {
                HttpResponseMessage response = await client.PostAsJsonAsync(api_uri + "User", usr);

                if (response.IsSuccessStatusCode)
                {
                    ret = Convert.ToInt32(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {

            }

            return ret;
        }

        public async static Task<List<Factoid>> GetFactoidsAsync()
        {
            AddApiKeyHeader();

            List<Factoid> factoids = new List<Factoid>();
            try
            {
                // The query id is the customer id, not a factoid id.
                HttpResponseMessage response = await client.GetAsync(api_uri + $"Factoid?id={Globals.GetCustomerId()}");
                if (response.IsSuccessStatusCode)
                {                   
                        factoids = JsonConvert.DeserializeObject<List<Factoid>>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {

            }

            return factoids;
        }

        /// <summary>
        /// Returns true on every path, so callers learn only that the request finished.
        /// </summary>
        public async static Task<bool> WakeDb()
        {
            AddApiKeyHeader();

            try
            {
                HttpResponseMessage response = await client.GetAsync(api_uri + "WakeDb");
                if (response.IsSuccessStatusCode)
                {
                    await response.Content.ReadAsStringAsync();
                    return true;
                }
            }
            catch (Exception ex)
            {
                return true;
            }

            return true;
        }

        public static void CloseConnection()
        {
            client.Dispose();
        }

    }
    public class Wake
    {
        public Wake() { }
        public bool IsWoke { get; set; }
    }


}

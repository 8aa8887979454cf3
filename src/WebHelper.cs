/*
 * Asks a remote service whether the given application may run, identifying the machine by the MAC
 * address of a network interface. The request is a JSON object with app_name and mac_addr posted
 * through one shared HttpClient, and the response body is parsed as a boolean. Errors are shown in
 * a message box and turned into false, or into "Unknown" for the address.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.Web.Script.Serialization;

namespace FastCAD
{
    public class WebHelper
    {
        /// <summary>
        /// Shared across calls. The static constructor sets the 30-second timeout before any
        /// request can use the client.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        static WebHelper()
        {
            // 设置默认超时时间
            client.Timeout = TimeSpan.FromSeconds(30);
        }

        /// <summary>
        /// 异步获取授权状态
        /// </summary>
        public static async Task<bool> GetAuthorizationAsync(string appName)
        {
            string url = "https://auth.example/v1/workflow/run";
            // Serializes to a JSON object with the keys app_name and mac_addr.
            var parameters = new
            {
                app_name = appName,
                mac_addr = await GetMacAddressAsync()
            };

            string parametersJson = new JavaScriptSerializer().Serialize(parameters);

            try
            {
                // Both branches send the same payload to the same address: false delegates to
                // PostUserInfoAsync, and true posts here directly.
                switch (Properties.Settings.Default.IsExpired)
                {
                    case false:
                        if (await PostUserInfoAsync(appName) == false)
                        {
                            return false;
                        }
                        return true;

                    case true:
                        HttpContent content = new StringContent(parametersJson, Encoding.UTF8, "application/json");
                        HttpResponseMessage response = await client.PostAsync(url, content);

                        // 确保请求成功
                        response.EnsureSuccessStatusCode();

                        // 读取响应内容
                        string responseBody = await response.Content.ReadAsStringAsync();

                        // bool.Parse accepts only "True" or "False" in any letter case, with
                        // optional surrounding whitespace. Any other body throws FormatException,
                        // and a non-success status throws from EnsureSuccessStatusCode; the catch
                        // turns either into false.
                        return bool.Parse(responseBody);
                }

                return false;
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
                return false;
            }
        }

        public static async Task<bool> PostUserInfoAsync(string appName)
        {
            string url = "https://auth.example/v1/workflow/run";
            var parameters = new
            {
                app_name = appName,
                mac_addr = await GetMacAddressAsync()
            };

            string parametersJson = new JavaScriptSerializer().Serialize(parameters);

            try
            {

                HttpContent content = new StringContent(parametersJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(url, content);

                // 确保请求成功
                response.EnsureSuccessStatusCode();

                // 读取响应内容
                string responseBody = await response.Content.ReadAsStringAsync();

                return bool.Parse(responseBody);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Contains no await, so it completes synchronously. The physical address string is its hex
        /// digits without separators.
        /// </summary>
        private static async Task<string> GetMacAddressAsync()
        {
            try
            {
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
                NetworkInterface firstUp = null;
                foreach (var item in interfaces)
                {
                    // An Ethernet interface that is up wins; otherwise the first interface that is
                    // up, whatever its type.
                    if (item.NetworkInterfaceType == NetworkInterfaceType.Ethernet && item.OperationalStatus == OperationalStatus.Up)
                    {
                        return item.GetPhysicalAddress().ToString();
                    }
                    else if (item.OperationalStatus == OperationalStatus.Up && firstUp == null)
                    {
                        firstUp = item;
                    }
                }
                if (firstUp != null)
                {
                    return firstUp.GetPhysicalAddress().ToString();
                }
                // "Unknown" is sent as the address when no interface is up.
                return "Unknown";
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message);
                return "Unknown";
            }
        }
    }
}

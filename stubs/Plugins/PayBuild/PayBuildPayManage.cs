// Stand-in for the PayBuild billing plug-in (PayBuild.PayBuildPayManage). No billing happens here:
// every Pay is logged and answered unpaid ("Fail") on the next frame. Only a test's own call can make
// it answer paid: set NextResult (e.g. to "Success") before the Pay; it applies to that one Pay.
using System;
using UnityEngine;

namespace PayBuild
{
    public class PayBuildPayManage
    {
        private static PayBuildPayManage instance;

        public static PayBuildPayManage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PayBuildPayManage();
                }
                return instance;
            }
        }

        /// <summary>
        /// Test hook: the answer to the next Pay only, then back to null (unpaid).
        /// </summary>
        public string NextResult { get; set; }

        public void Pay(int payCode, Action<string> callback)
        {
            string result = NextResult ?? "Fail";
            NextResult = null;
            Debug.Log("PayBuild: pay request " + payCode + " -> " + result);
            EngineHost.RunOnMainThread(() =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }
    }
}

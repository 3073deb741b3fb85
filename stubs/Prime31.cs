// Stand-in for the app store plug-in (namespace Prime31): it answers unpaid. The products asked
// for come back with no price, and every purchase fails with an error text; nothing is granted.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public class IAPProduct
    {
        public string productId;
        public string price;
    }

    public static class IAP
    {
        public static void init(string key) { Console.WriteLine("store: init (stand-in, no store reached)"); }

        public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completion)
        {
            var list = new List<IAPProduct>();
            foreach (string id in androidSkus) list.Add(new IAPProduct { productId = id, price = "no price" });
            completion(list);
        }

        public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completion) { Refuse(productId, completion); }
        public static void purchaseConsumableProduct(string productId, Action<bool, string> completion) { Refuse(productId, completion); }

        static void Refuse(string productId, Action<bool, string> completion)
        {
            Console.WriteLine("store: purchase of " + productId + " not paid (stand-in)");
            completion(false, "unpaid: the store stand-in sells nothing (" + productId + ")");
        }
    }

    public static class Utils
    {
        public static void logObject(object o) { Console.WriteLine("store: " + o); }
    }
}

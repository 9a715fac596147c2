// Stands in for the Umeng analytics SDK: logs each event.
using UnityEngine;

namespace Umeng
{
    public static class GA
    {
        public enum PaySource
        {
            WeChat,
        }

        public static void Pay(double cash, PaySource source, double coin)
        {
            Debug.Log("Umeng.GA.Pay " + cash + " " + source + " " + coin);
        }

        public static void Buy(string item, int amount, double price)
        {
            Debug.Log("Umeng.GA.Buy " + item + " " + amount + " " + price);
        }
    }
}

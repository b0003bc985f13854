// Stand-in for the store's in-app billing plug-in: every purchase is answered unpaid.
using System;
using UnityEngine;

namespace InAppBilling
{
	public static class Store
	{
		public static bool IsInitialized { get; private set; }
		public static void Init(bool isTest) { IsInitialized = true; }
		public static void Purchase(string productId, Action<string, bool> onResult)
		{
			Engine.Post(() => onResult(productId, false));
		}
	}
}

// Stand-in for the store's in-app billing plug-in: every purchase is answered unpaid. Only a test's
// own call to SetPaidForTest makes it answer paid.
using System;
using UnityEngine;

namespace InAppBilling
{
	public static class Store
	{
		static bool paid;
		public static bool IsInitialized { get; private set; }
		public static void SetPaidForTest(bool value) { paid = value; }
		public static void Init(bool isTest) { IsInitialized = true; }
		public static void Purchase(string productId, Action<string, bool> onResult)
		{
			bool answer = paid;
			Engine.Post(() => onResult(productId, answer));
		}
	}
}

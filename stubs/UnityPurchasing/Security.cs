// Stand-in for Unity IAP's receipt security (UnityEngine.Purchasing.Security): the obfuscator decodes
// nothing and the validator refuses every receipt, so no purchase is ever taken as genuine here.
using System;

namespace UnityEngine.Purchasing.Security
{
	public static class Obfuscator
	{
		/// <summary>Decodes nothing: hands back the bytes it was given.</summary>
		public static byte[] DeObfuscate(byte[] data, int[] order, int key) { return data; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		/// <summary>Refuses every receipt: throws IAPSecurityException.</summary>
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("Receipt refused: no store signature is accepted here");
		}
	}
}

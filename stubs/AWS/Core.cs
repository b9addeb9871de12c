// Stand-in for the AWS SDK for Unity, its core (Amazon, Amazon.Runtime, Amazon.CognitoIdentity):
// regions, plain credentials, the service callback types, and UnityInitializer, which hands each
// answer back on the main thread on a later frame once the SDK is attached to a live GameObject.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Amazon
{
	public class RegionEndpoint
	{
		static readonly Dictionary<string, RegionEndpoint> s_Regions = new Dictionary<string, RegionEndpoint>();
		public static readonly RegionEndpoint EUWest1 = GetBySystemName("eu-west-1");

		public string SystemName { get; private set; }

		public static RegionEndpoint GetBySystemName(string systemName)
		{
			RegionEndpoint region;
			if (!s_Regions.TryGetValue(systemName, out region)) s_Regions[systemName] = region = new RegionEndpoint { SystemName = systemName };
			return region;
		}
	}

	public static class UnityInitializer
	{
		static GameObject s_Host;

		public static void AttachToGameObject(GameObject gameObject) { s_Host = gameObject; }

		/// <summary>Runs a service callback on a later frame, once the SDK is attached to a live GameObject.</summary>
		internal static void Callback(Action callback)
		{
			Later.Run(() => { if (s_Host != null) callback(); else Callback(callback); });
		}
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials { }

	public class AsyncOptions { }

	public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);

	public class AmazonServiceResult<TRequest, TResponse>
	{
		public TRequest Request { get; private set; }
		/// <summary>Holds nothing when the service answered with an error (see Exception).</summary>
		public TResponse Response { get; private set; }
		public Exception Exception { get; private set; }
		internal AmazonServiceResult(TRequest request, TResponse response, Exception exception) { Request = request; Response = response; Exception = exception; }
	}

	public class AmazonServiceException : Exception
	{
		public string ErrorCode { get; private set; }
		public AmazonServiceException(string message, string errorCode) : base(message) { ErrorCode = errorCode; }
	}
}

namespace Amazon.CognitoIdentity
{
	/// <summary>Plain credentials: the identity pool and its region, never sent anywhere.</summary>
	public class CognitoAWSCredentials : Amazon.Runtime.AWSCredentials
	{
		public string IdentityPoolId { get; private set; }
		public RegionEndpoint Region { get; private set; }
		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { IdentityPoolId = identityPoolId; Region = region; }
	}
}

// Stand-in for the AWS SDK's S3 client (Amazon.S3): the buckets are folders of this machine,
// <GAME_S3_PATH, default persistentDataPath/s3>/<bucket>/<key>; a missing object answers as S3 does,
// with an error and no response stream.
using System;
using System.IO;
using Amazon.Runtime;
using Amazon.S3.Model;
using UnityEngine;

namespace Amazon.S3
{
	public interface IAmazonS3
	{
		void GetObjectAsync(string bucketName, string key, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback, AsyncOptions options = null);
	}

	public class AmazonS3Exception : AmazonServiceException
	{
		public AmazonS3Exception(string message, string errorCode) : base(message, errorCode) { }
	}

	public class AmazonS3Client : IAmazonS3
	{
		public AmazonS3Client(AWSCredentials credentials, RegionEndpoint region) { }

		static string Root
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_S3_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, "s3") : path;
			}
		}

		public void GetObjectAsync(string bucketName, string key, AmazonServiceCallback<GetObjectRequest, GetObjectResponse> callback, AsyncOptions options = null)
		{
			GetObjectRequest request = new GetObjectRequest { BucketName = bucketName, Key = key };
			GetObjectResponse response = new GetObjectResponse { BucketName = bucketName, Key = key };
			string bucket = Path.Combine(Root, bucketName);
			string file = Path.Combine(bucket, key);
			Exception error = null;
			if (!Directory.Exists(bucket)) error = new AmazonS3Exception("The specified bucket does not exist", "NoSuchBucket");
			else if (!File.Exists(file)) error = new AmazonS3Exception("The specified key does not exist.", "NoSuchKey");
			else response.ResponseStream = new MemoryStream(File.ReadAllBytes(file));
			UnityInitializer.Callback(() => callback(new AmazonServiceResult<GetObjectRequest, GetObjectResponse>(request, response, error)));
		}
	}
}

namespace Amazon.S3.Model
{
	public class GetObjectRequest
	{
		public string BucketName { get; set; }
		public string Key { get; set; }
	}

	public class GetObjectResponse
	{
		public string BucketName { get; set; }
		public string Key { get; set; }
		/// <summary>The object's bytes; null when the object could not be read.</summary>
		public Stream ResponseStream { get; set; }
	}
}

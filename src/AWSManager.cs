/*
 * Wraps AWS Lambda invocation, Lambda function listing and S3 object reads in a scene-wide
 * singleton MonoBehaviour. The Lambda and S3 clients are each built on first use, and both share
 * one Cognito credentials object that is itself created once. Each public operation starts an
 * asynchronous SDK call and passes a string to the caller's callback when the response arrives.
 * The Lambda methods also store that string in the public resultText field, so whichever call
 * completes last overwrites it. Start attaches the SDK's Unity initializer to the hosting
 * GameObject.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Runtime;
using Amazon.Lambda;
using Amazon.Lambda.Model;
using Amazon.S3;
using Amazon.S3.Model;
using UnityEngine;


/// <summary>
/// AWSManager handles all Lambda function invocation.
/// </summary>
public class AWSManager : MonoBehaviour
{
    /// <summary>
    /// Error class to display errors in AWSManager
    /// </summary>
    [Serializable]
    public abstract class AWSResult
    {        
        /// <summary>
        /// A null or empty message means success, and IsError tests exactly that, so a result
        /// counts as an error only when some text has been set.
        /// </summary>
        public string errorMessage;
        public bool IsError()
        {
            return !String.IsNullOrEmpty(errorMessage);
        }
    }

    /// <summary>
    /// Instance of the lambda client
    /// </summary>
    private IAmazonLambda _lambdaClient;
    /// <summary>
    /// Both stay null until the ClientS3 and Credentials getters first run, and they are reused
    /// after that.
    /// </summary>
    private IAmazonS3 _s3Client;
    private AWSCredentials _credentials;

    /// <summary>
    /// Create our lambda client using our credentials and config
    /// </summary>
    private IAmazonLambda Client
    {
        get
        {
            // The client is built once from the shared credentials and the region resolved from
            // LambdaRegion at that moment, so changing LambdaRegion later does not affect a client
            // that already exists.
            if (_lambdaClient == null)
            {
                _lambdaClient = new AmazonLambdaClient(Credentials, _LambdaRegion);
            }
            return _lambdaClient;
        }
    }

    /// <summary>
    /// Credentials for logging into AWS.
    /// </summary>
	public string IdentityPoolId = "YOUR_IDENTITY_POOL_ID";
    /// <summary>
    /// The region fields hold SDK system-name strings, which the private properties below turn into
    /// RegionEndpoint values on every read.
    /// </summary>
    public string CognitoIdentityRegion = RegionEndpoint.EUWest1.SystemName ;
    public string LambdaRegion = RegionEndpoint.EUWest1.SystemName ;
	public string S3Region = RegionEndpoint.EUWest1.SystemName;
	public string S3Bucket = "example-game-storage";

    private RegionEndpoint _CognitoIdentityRegion
    {
        get { return RegionEndpoint.GetBySystemName(CognitoIdentityRegion); }
    }
    private RegionEndpoint _LambdaRegion
    {
        get { return RegionEndpoint.GetBySystemName(LambdaRegion); }
    }

	private void Start () {
		UnityInitializer.AttachToGameObject(this.gameObject);
	}

	private RegionEndpoint _S3Region
	{
		get { return RegionEndpoint.GetBySystemName(S3Region); }
	}

    /// <summary>
    /// Create credentials once and store them
    /// </summary>
    private AWSCredentials Credentials
    {
        get
        {
            // One credentials object serves both the Lambda and S3 clients.
            if(_credentials == null)
                _credentials = new CognitoAWSCredentials("YOUR_IDENTITY_POOL_ID", RegionEndpoint.EUWest1);
            return _credentials;
        }
    }

    /// <summary>
    /// Invoke a Lambda function asynchronously
    /// </summary>
    public void Invoke(string functionName, string payload, Action<string> Callback)
    {
        Debug.Log("Invoking " + functionName + " function in Lambda...");

        var request = new InvokeRequest
        {
            FunctionName = functionName,
            Payload = payload,
        };

        // The lambda runs when the SDK delivers the response. On success the payload bytes are
        // decoded as ASCII and a newline is added; on failure the exception's text is sent
        // instead, so the callback gets a string in both cases and callers must tell errors from
        // payloads by content.
        Client.InvokeAsync(request, (responseObject) =>
        {
            if (responseObject.Exception == null)
            {
                resultText = Encoding.ASCII.GetString(responseObject.Response.Payload.ToArray()) + "\n";
            }
            else
            {
                resultText = responseObject.Exception + "\n";
            }
            Callback(resultText);

        }, null);
    }

    /// <summary>
    /// Retrieves a list of the lambda functions
    /// </summary>
    /// <returns>List of lambda functions</returns>
    public void ListFunctions(Action<string> Callback)
    {
        Debug.Log("Listing all of your Lambda functions...");

        ListFunctionsRequest listRequest = new ListFunctionsRequest();
        Client.ListFunctionsAsync(listRequest, (responseObject) =>
        {
            // Each response gets a new builder. The output is a header line followed by one
            // tab-indented name per function, so two functions A and B give "Functions:
            // \n\tA\n\tB\n".
            resultTextBuilder = new StringBuilder();
            if (responseObject.Exception == null)
            {
                resultTextBuilder.Append("Functions: \n");
                foreach (var function in responseObject.Response.Functions)
                {
                    resultTextBuilder.Append("\t" + function.FunctionName + "\n");
                }
            }
            else
            {
                resultTextBuilder.Append(responseObject.Exception + "\n");
            }
            resultText = resultTextBuilder.ToString();
            Callback(resultText);
        }, null);
    }

	/// <summary>
	/// Shared by Invoke and ListFunctions; it holds the text of whichever response completed most
	/// recently.
	/// </summary>
	public string resultText;
	public StringBuilder resultTextBuilder;

	private IAmazonS3 ClientS3 {
		get {
			if (_s3Client == null)
			{
				// Built once from the shared credentials and the region resolved from S3Region at
				// first access.
				_s3Client = new AmazonS3Client(Credentials, _S3Region);
			}
			return _s3Client;
		}
	}
	
	
	/// <summary>
	/// Callback gets the object as a string, or null when the request fails or no response stream exists.
	/// </summary>
	public void GetObjectFromS3 (string fileName, Action<string> Callback) {	
		// Fetches the key fileName from the bucket named in S3Bucket as it stands when the call is
		// made.
		ClientS3.GetObjectAsync (this.S3Bucket, fileName, (responseObj) => {
			string data = null;
			var response = responseObj.Response;
			// The && short-circuit means ResponseStream is only touched when no exception
			// occurred; in every other case data stays null.
			if (responseObj.Exception == null && response.ResponseStream != null)
			{
				// The using block disposes the reader, and with it the response stream, once the
				// whole body has been read.
				using (var reader = new StreamReader(response.ResponseStream))
				{
					data = reader.ReadToEnd(); 
				}
			}
			Callback(data); //line added for the object to display as a string
		}, null);
	}
	
	#region Singleton

	static object _lock = new object();
	static AWSManager _instance;

	public static AWSManager Instance {
		get {
			// The lock serialises the find-or-create step so concurrent getters cannot each create
			// an instance.
			lock (_lock) {
				if (_instance == null) {
					_instance = (AWSManager) FindObjectOfType(typeof(AWSManager));
				
					// When more than one AWSManager exists, an error is logged and the first one
					// found is returned, and no new instance is created.
					if ( FindObjectsOfType(typeof(AWSManager)).Length > 1 ) {
						Debug.LogError ("[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopenning the scene might fix it.");
						return _instance;
					}
				
					// When no AWSManager is found in the scene, one is created on a new
					// GameObject.
					if (_instance == null) {
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<AWSManager>();
						singleton.name = "(singleton) " + typeof(AWSManager);
					
						// Only a manager created here is kept across scene loads; one found in the
						// scene at the earlier lookup is not marked this way.
						DontDestroyOnLoad(singleton);
					
						Debug.Log ("[Singleton] An instance of " + typeof(AWSManager) + " is needed in the scene, so '" + 
						           singleton + "' was created with DontDestroyOnLoad.");
					}
				}
			
				return _instance;
			}
		}
	}
	#endregion
}

// Stand-in for the AWS SDK's Lambda client (Amazon.Lambda) and for the four functions the game invokes:
// scoreUpdate keeps each character's best score of the week in <data folder>/lambda/scores.json,
// getScores and getScoresCharacter read them back, validateToken refuses every token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Amazon.Lambda.Model;
using Amazon.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Amazon.Lambda
{
	public interface IAmazonLambda
	{
		void InvokeAsync(InvokeRequest request, AmazonServiceCallback<InvokeRequest, InvokeResponse> callback, AsyncOptions options = null);
		void ListFunctionsAsync(ListFunctionsRequest request, AmazonServiceCallback<ListFunctionsRequest, ListFunctionsResponse> callback, AsyncOptions options = null);
	}

	public class AmazonLambdaClient : IAmazonLambda
	{
		/// <summary>
		/// The credentials and region are ignored in this stub, unlike the SDK's client, which
		/// signs each request with the credentials and sends it to that region's endpoint.
		/// </summary>
		public AmazonLambdaClient(AWSCredentials credentials, RegionEndpoint region) { }

		static readonly Dictionary<string, Func<JObject, JToken>> s_Functions = new Dictionary<string, Func<JObject, JToken>>
		{
			{ "getScores", p => new JArray(WeekScores().OrderByDescending(s => (int)s["score"])) },
			{ "getScoresCharacter", p => WeekScores().FirstOrDefault(s => (string)s["character"] == (string)p["character"])
				?? new JObject { { "character", p["character"] }, { "score", 0 }, { "week", Week() } } },
			{ "scoreUpdate", ScoreUpdate },
			{ "validateToken", p => new JObject { { "errorMessage", "Invalid token" } } },
		};

		/// <summary>Runs the function now; its answer comes back on a later frame.</summary>
		public void InvokeAsync(InvokeRequest request, AmazonServiceCallback<InvokeRequest, InvokeResponse> callback, AsyncOptions options = null)
		{
			InvokeResponse response = new InvokeResponse();
			Exception error = null;
			Func<JObject, JToken> function;
			if (!s_Functions.TryGetValue(request.FunctionName ?? "", out function))
				error = new AmazonServiceException("Function not found: " + request.FunctionName, "ResourceNotFoundException");
			else
			{
				JToken result;
				// A function that fails answers, as Lambda does, with its errorMessage as the payload.
				try { result = function(JObject.Parse(request.Payload)); }
				catch (Exception e) { result = new JObject { { "errorMessage", e.Message } }; response.FunctionError = "Unhandled"; }
				response.Payload = new MemoryStream(Encoding.UTF8.GetBytes(result.ToString(Formatting.None)));
			}
			UnityInitializer.Callback(() => callback(new AmazonServiceResult<InvokeRequest, InvokeResponse>(request, response, error)));
		}

		public void ListFunctionsAsync(ListFunctionsRequest request, AmazonServiceCallback<ListFunctionsRequest, ListFunctionsResponse> callback, AsyncOptions options = null)
		{
			ListFunctionsResponse response = new ListFunctionsResponse();
			// Only the names in this stub's own function table are listed, with no other
			// configuration, unlike Lambda, which lists the account's functions in the region with
			// their settings.
			response.Functions.AddRange(s_Functions.Keys.Select(name => new FunctionConfiguration { FunctionName = name }));
			UnityInitializer.Callback(() => callback(new AmazonServiceResult<ListFunctionsRequest, ListFunctionsResponse>(request, response, null)));
		}

		// ---- the functions' store: one entry per character, its best score of the week it was made ----
		static string StorePath { get { return Path.Combine(Application.persistentDataPath, "lambda", "scores.json"); } }

		static string Week()
		{
			DateTime now = DateTime.UtcNow;
			return ISOWeek.GetYear(now) + "-W" + ISOWeek.GetWeekOfYear(now).ToString("00");
		}

		static JArray Load() { return File.Exists(StorePath) ? JArray.Parse(File.ReadAllText(StorePath)) : new JArray(); }

		static IEnumerable<JObject> WeekScores() { string week = Week(); return Load().Children<JObject>().Where(s => (string)s["week"] == week); }

		static JToken ScoreUpdate(JObject param)
		{
			string character = (string)param["character"];
			int score = (int)param["score"];
			string week = Week();
			JArray all = Load();
			JObject entry = all.Children<JObject>().FirstOrDefault(s => (string)s["character"] == character);
			if (entry == null) all.Add(entry = new JObject { { "character", character }, { "score", score }, { "week", week } });
			else if ((string)entry["week"] != week || (int)entry["score"] < score) { entry["score"] = score; entry["week"] = week; }
			Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
			File.WriteAllText(StorePath, all.ToString());
			return new JObject { { "score", entry["score"] } };
		}
	}
}

namespace Amazon.Lambda.Model
{
	public class InvokeRequest
	{
		public string FunctionName { get; set; }
		public string Payload { get; set; }
	}

	public class InvokeResponse
	{
		public MemoryStream Payload { get; set; }
		/// <summary>Set when the function failed; the payload then holds its errorMessage.</summary>
		public string FunctionError { get; set; }
	}

	public class ListFunctionsRequest { }

	public class ListFunctionsResponse
	{
		public List<FunctionConfiguration> Functions { get; private set; }
		public ListFunctionsResponse() { Functions = new List<FunctionConfiguration>(); }
	}

	public class FunctionConfiguration
	{
		public string FunctionName { get; set; }
	}
}

/*
 * Drives the config fetch, the character scores, the token check and the function listing through
 * the booted game, with the config file and the score store kept as files under the test's data
 * path. Each test queues calls, runs the host clock so the callbacks land, then checks the
 * answers, the logged output and the files written.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 21: the remote config (S3) and the character scores and token check (Lambda).</summary>
public class RemoteConfigTest : GameTest
{
	/// <summary>
	/// The config is read from this file; the first test writes it, deletes it and then truncates
	/// it to drive three fetches.
	/// </summary>
	string ConfigFile { get { return Path.Combine(DataPath, "s3", "example-game-storage", "config.json"); } }

	[Fact]
	public void TheConfigIsReadAndKeptWhenTheFileGoesMissingOrBreaks()
	{
		Boot(true);
		Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
		File.WriteAllText(ConfigFile, "{\"version\":\"1.4\",\"param_int\":7}");
		List<Config> answers = new List<Config>();

		// Each fetch is followed by Host.Run so its callback has fired before the file changes:
		// first a valid file, then no file, then truncated JSON.
		ConfigManager.Instance.FetchConfigFile(answers.Add);
		Host.Run(0.2f);
		File.Delete(ConfigFile);
		ConfigManager.Instance.FetchConfigFile(answers.Add);
		Host.Run(0.2f);
		File.WriteAllText(ConfigFile, "{\"version\":");
		ConfigManager.Instance.FetchConfigFile(answers.Add);
		Host.Run(0.2f);

		// Three fetches give two answers, so one failing fetch gets no callback. The one that
		// answers gets the same object as the first, so a failure never replaces the kept config.
		Assert.Equal(2, answers.Count);
		Assert.Equal(7, answers[0].param_int);
		Assert.Same(answers[0], answers[1]);
		Assert.Contains("[Error] Error while fetching config file: config.json could not be read", Output);
		Assert.Contains("JSON parse error", Output);
		Assert.Same(answers[0], ConfigManager.Instance.config);
	}

	[Fact]
	public void ScoresKeepEachCharactersBestAndTokensAreRefused()
	{
		Boot(true);
		CharacterScoreManager scores = CharacterScoreManager.Instance;
		CharacterScoreManager.ScoreUpdateResult update = null;
		CharacterScoreManager.GetScoresResult all = null;
		CharacterScoreManager.GetScoresCharacterResult ninja = null;
		CharacterScoreManager.ValidateTokenResult token = null;

		// The first two updates pass null callbacks. The third sends ninja a lower 80 and still
		// gets back 120, the best kept so far.
		scores.ScoreUpdate("ninja", 120, null);
		scores.ScoreUpdate("samurai", 50, null);
		scores.ScoreUpdate("ninja", 80, r => update = r);
		Host.Run(0.2f);
		scores.GetScores(r => all = r);
		scores.GetScoresCharacter("ninja", r => ninja = r);
		// The token check must answer with an error rather than throw, which the ExceptionCount
		// check at the end confirms.
		scores.ValidateToken("ABC123", r => token = r);
		Host.Run(0.2f);

		Assert.Equal(120, update.score);
		Assert.Equal(new[] { "ninja", "samurai" }, all.scoresCharacters.ConvertAll(s => s.character));
		Assert.Equal(120, ninja.score);
		Assert.True(token.IsError());
		Assert.True(File.Exists(Path.Combine(DataPath, "lambda", "scores.json")));
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ListFunctionsNamesEachFunctionOnceACall()
	{
		Boot(true);
		string answer = null;

		// The first listing's answer is dropped. The second must still name each of the four
		// functions once, so repeated calls don't pile up names.
		AWSManager.Instance.ListFunctions(r => { });
		Host.Run(0.2f);
		AWSManager.Instance.ListFunctions(r => answer = r);
		Host.Run(0.2f);

		Assert.Equal("Functions: \n\tgetScores\n\tgetScoresCharacter\n\tscoreUpdate\n\tvalidateToken\n", answer);
	}
}

/*
 * Wraps four named backend calls for character scores and tokens behind a singleton component that
 * is found or created on first use. Each public request method serializes a small parameter object
 * with JsonUtility, or sends an empty JSON object, and passes it to AWSManager.Instance.Invoke
 * with a function name. When the raw reply string is handed back, it is parsed into the matching
 * AWSManager.AWSResult subclass and passed to the caller's callback through ReturnResult. The
 * nested serializable classes are the wire shapes: each Param class builds a request body and each
 * Result class parses a reply.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterScoreManager : MonoBehaviour
{
    /// <summary>
    /// Cached reference, filled on the first Instance access rather than in Awake.
    /// </summary>
    private static CharacterScoreManager _instance;

    /// <summary>
    /// Held for the whole find-or-create step in Instance, so two concurrent first accesses cannot
    /// both create a new GameObject.
    /// </summary>
    private static object _lock = new object();

    [System.Serializable]
    public class GetScoresResult: AWSManager.AWSResult
    {
        /// <summary>
        /// Filled from a reply that is a bare JSON array, which JsonUtility cannot parse into a
        /// field directly.
        /// </summary>
        public List<GetScoresCharacterResult> scoresCharacters;
        
        /// <summary>
        /// Used for workaround to parse JSON array format
        /// </summary>
        public static GetScoresResult CreateFromJSON(string jsonString)
        {
            GetScoresResult result = new GetScoresResult();
            result.scoresCharacters = new List<GetScoresCharacterResult> ();
            // JsonHelper turns the array text into GetScoresCharacterResult elements. Only the
            // list is filled, so the fields inherited from AWSResult keep their defaults.
            result.scoresCharacters.AddRange( JsonHelper.WrapArrayFromJson<GetScoresCharacterResult>(jsonString) );  

            return result;

        }
    }

    [System.Serializable]
    public class GetScoresCharacterParam
    {
        /// <summary>
        /// JsonUtility writes this under the key "character", so renaming the field changes the
        /// request body the backend receives.
        /// </summary>
        public string character;
        
        public GetScoresCharacterParam(string characterId)
        {
            character = characterId;
        }
        
        public string SaveToJsonString()
        {
            return JsonUtility.ToJson(this);
        }
    }

    [System.Serializable]
    public class GetScoresCharacterResult: AWSManager.AWSResult
    {
        /// <summary>
        /// This shape serves both the getScoresCharacter reply and each element of the getScores
        /// array.
        /// </summary>
        public string character;
        public int score;
        public string week;
        
        public static GetScoresCharacterResult CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<GetScoresCharacterResult>(jsonString);
        }
    }

    [System.Serializable]
    public class ScoreUpdateParam
    {
        public string character;
        public int score;
        
        public ScoreUpdateParam(string characterId, int score)
        {
            character = characterId;
            this.score = score;
        }
        
        public string SaveToJsonString()
        {
            return JsonUtility.ToJson(this);
        }
    }

    [System.Serializable]
    public class ScoreUpdateResult: AWSManager.AWSResult
    {
        public int score;
        
        public static ScoreUpdateResult CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<ScoreUpdateResult>(jsonString);
        }
    }

    [System.Serializable]
    public class ValidateTokenParam
    {
        public string token;
        
        public ValidateTokenParam (string token)
        {
            this.token = token;
        }
        
        public string SaveToJsonString()
        {
            return JsonUtility.ToJson(this);
        }
    }

    [System.Serializable]
    public class ValidateTokenResult: AWSManager.AWSResult
    {
        /// <summary>
        /// JsonUtility fills these by matching JSON keys to field names. Keys missing from the
        /// reply leave null or 0.
        /// </summary>
        public string reward;
        public int uses;
        public int token;
        
        public static ValidateTokenResult CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<ValidateTokenResult>(jsonString);
        }
    }

    public static CharacterScoreManager Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    // An existing component anywhere in the loaded scenes is preferred over
                    // creating a new one.
                    _instance = (CharacterScoreManager)FindObjectOfType(typeof (CharacterScoreManager));

                    // When duplicates exist, the error is logged and the one already picked is
                    // cached and returned. The others are left in place.
                    if (FindObjectsOfType(typeof (CharacterScoreManager)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong " +
                                       " - there should never be more than 1 singleton!" +
                                       " Reopenning the scene might fix it.");
                        return _instance;
                    }
                    
                    if (_instance == null)
                    {
                        // A new GameObject is only made when the scene has no such component.
                        // DontDestroyOnLoad keeps it alive across scene loads, so later accesses
                        // reuse it.
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<CharacterScoreManager> ();
                        singleton.name = "(singleton) " + typeof (CharacterScoreManager);
                        
                        DontDestroyOnLoad(singleton);
                        
                        Debug.Log("[Singleton] An instance of " + typeof (CharacterScoreManager) + 
                                  " is needed in the scene, so '" + singleton +
                                  "' was created with DontDestroyOnLoad.");
                    } 
                }

                return _instance;
            }
        }
    }


    /// <summary>
    /// Request body used when a backend function takes no parameters.
    /// </summary>
    private const string JSONNULL = "{}";

    public void GetScores(System.Action<GetScoresResult> Callback)
    {
        Debug.Log("Invoke GetScore ...");
        
        AWSManager.Instance.Invoke("getScores", JSONNULL, resultsRaw =>
            {
                // The getScores reply is a top-level array, hence the wrapping parser instead of
                // JsonUtility.FromJson.
                GetScoresResult results = GetScoresResult.CreateFromJSON( resultsRaw );
                ReturnResult<GetScoresResult>(results, Callback); 
            });
    
    }

    public void GetScoresCharacter(string characterId, System.Action<GetScoresCharacterResult> Callback)
    {
        GetScoresCharacterParam param = new GetScoresCharacterParam(characterId);
        
        // The body is the serialized parameter object, for example a single character key holding
        // characterId.
        AWSManager.Instance.Invoke("getScoresCharacter", param.SaveToJsonString(), resultsRaw =>
            {
                GetScoresCharacterResult results = GetScoresCharacterResult.CreateFromJSON( resultsRaw );
                ReturnResult<GetScoresCharacterResult>(results, Callback); 
            });
    }
    
    public void ScoreUpdate(string characterId, int score, System.Action<ScoreUpdateResult> Callback)
    {
        Debug.Log("Invoke ScoreUpdate for " + characterId + ", score " + score + " ...");

        ScoreUpdateParam param = new ScoreUpdateParam(characterId, score);
        
        AWSManager.Instance.Invoke("scoreUpdate", param.SaveToJsonString(), resultsRaw =>
            {
                ScoreUpdateResult results = ScoreUpdateResult.CreateFromJSON( resultsRaw );
                ReturnResult<ScoreUpdateResult>(results, Callback); 
            });
    }

    public void ValidateToken(string token, System.Action<ValidateTokenResult> Callback)
    {
        Debug.Log("Invoke ValidateToken ...");
        
        ValidateTokenParam param = new ValidateTokenParam(token);
        
        AWSManager.Instance.Invoke("validateToken", param.SaveToJsonString(), resultsRaw =>
            {
                ValidateTokenResult results = ValidateTokenResult.CreateFromJSON( resultsRaw );
                ReturnResult<ValidateTokenResult>(results, Callback); 
            });
    }


    /// <summary>
    /// Shared tail of every request. A null callback discards the parsed reply, so callers may fire
    /// a request without listening, and the constraint limits T to the reply types.
    /// </summary>
    void ReturnResult<T>(T result, System.Action<T> Callback)
        where T : AWSManager.AWSResult
    {
        if (Callback != null)
        {
            Callback(result);
        }
    }


}

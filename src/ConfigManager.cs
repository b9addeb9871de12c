/*
 * Holds the remote configuration through a lazily located singleton. The singleton is found in the
 * scene or, failing that, created and kept across scene loads. FetchConfigFile asks AWSManager for
 * "config.json", parses the text and stores the result only when it carries no error. The callback
 * then receives the stored config.
 */
using UnityEngine;
using System;

public class ConfigManager : MonoBehaviour {
    
    private static ConfigManager _instance;
    private static object _lock = new System.Object();

    public static ConfigManager Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    // An instance already placed in the scene is preferred over creating one.
                    _instance = (ConfigManager)FindObjectOfType(typeof(ConfigManager));

                    // When several instances exist, the error is logged and one of them is
                    // returned without creating another.
                    if (FindObjectsOfType(typeof(ConfigManager)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopenning the scene might fix it.");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        // Only reached when no instance exists in any loaded scene.
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<ConfigManager>();
                        singleton.name = "(singleton) " + typeof(ConfigManager).ToString();

                        DontDestroyOnLoad(singleton);

                        Debug.Log("[Singleton] An instance of " + typeof(ConfigManager) +
                            " is needed in the scene, so '" + singleton +
                            "' was created with DontDestroyOnLoad.");
                    } 
                }

                return _instance;
            }
        }
    }

    private Config _config;

    public Config config
    {
        get
        {
            return _config;
        }

        private set { _config = value; }
    }

    public void FetchConfigFile(Action<Config> Callback)
    {
        AWSManager.Instance.GetObjectFromS3("config.json",
               delegate(string configRaw)
               {
                   // A null parse result is replaced with an error Config, so it goes through the
                   // same error branch as a failed read.
                   Config result = Config.CreateFromJSON(configRaw) ?? new Config { errorMessage = "config.json could not be read" };
                   if (result.IsError())
                   {
                       Debug.LogError("Error while fetching config file: " + result.errorMessage);
                   }
                   else
                   {
                       this.config = result;
                   }

                   if (Callback != null)
                   {
                       // The stored config is passed rather than result. On failure the callback
                       // therefore gets the previously stored value, or null if none was ever
                       // stored.
                       Callback(config);
                   }
               }
        );
    }

	
}

/*
 * Runs the main menu: it builds the window icon from a camera snapshot, makes sure the settings
 * file exists, lists and deletes the five save slots, and starts a game by swapping scenes.
 * SaveFormatter writes FormattedSave objects as JSON to save0.dat to save4.dat under the
 * persistent data path, and it can capture the live player, ship and sun into one. LoadGame chains
 * scene loads through completion callbacks. It then copies a loaded save onto the tagged Player,
 * Ship and MainLight objects, or seeds a fresh star system. PlayerPrefs carry the current slot,
 * system coordinates and fuel between the menu, the saves and the game.
 */
using PreparingForBattle.Core;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using System.IO;

public class MainMenuMain : MonoBehaviour
{
    [SerializeField]
    private GameObject MainMenu;
    [SerializeField]
    private GameObject Saves;
    [SerializeField]
    private float iconBrightness = 0.1f;
    [SerializeField]
    private TMP_Text[] saveButtonTexts;
    [SerializeField]
    private Vector3 cameraPos;
    /// <summary>
    /// Renders the main camera once from cameraPos into a 720 by 720 texture with a transparent
    /// clear colour and copies the result back to the CPU. It then puts the camera's position and
    /// clear flags back. ReadPixels reads from RenderTexture.active, so that must be set before the
    /// read and cleared after it.
    /// </summary>
    IEnumerator MakeIcon()
    {
        yield return new WaitForSeconds(0.3f);
        Vector3 prevPos = Camera.main.gameObject.transform.position;
        Camera.main.gameObject.transform.position = cameraPos;
        int totalWidth = 720;
        int totalHeight = 720;
        var prevSelectedClearFlags = Camera.main.clearFlags;
        Camera.main.clearFlags = CameraClearFlags.SolidColor;
        Camera.main.backgroundColor = new Color(0, 0, 0, 0);
        Texture2D texture2D = new Texture2D(totalWidth, totalHeight, TextureFormat.BGRA32, false);
        RenderTexture renderTexture = new RenderTexture(totalWidth, totalHeight, 24, RenderTextureFormat.Default);
        renderTexture.filterMode = FilterMode.Bilinear;
        renderTexture.filterMode = FilterMode.Point;
        RenderTexture.active = renderTexture;
        Camera.main.targetTexture = renderTexture;
        Camera.main.Render();
        var rect = new Rect(0, 0, totalWidth, totalHeight);
        texture2D.ReadPixels(rect, 0, 0);
        texture2D.Apply();
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
        DestroyImmediate(renderTexture);
        Camera.main.gameObject.transform.position = prevPos;
        Camera.main.clearFlags = prevSelectedClearFlags;
        Color[] colors = texture2D.GetPixels();
        // Each pixel gains iconBrightness on red, green and blue and loses it on alpha: with 0.1,
        // an opaque grey (0.5, 0.5, 0.5, 1) becomes (0.6, 0.6, 0.6, 0.9).
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = new Color(colors[i].r + iconBrightness, colors[i].g + iconBrightness, colors[i].b + iconBrightness, colors[i].a - iconBrightness);
        }
        texture2D.SetPixels(colors);
        WindowIconTools.SetIcon(texture2D, WindowIconKind.Small);
        WindowIconTools.SetIcon(texture2D, WindowIconKind.Big);
        WindowIconTools.SetOverlayIcon(texture2D, "");
    }
    void Start()
	{
        StartCoroutine(MakeIcon());
        // ConfigFile.Read throws on a missing file, so a default Config is written on the first
        // run.
        if (!File.Exists(ConfigFile.ConfigPath))
        {
            File.WriteAllText(ConfigFile.ConfigPath, JsonUtility.ToJson(new Config()));
        }
	}

    /// <summary>
    /// One row of the save list; GetSaves always leaves timeString empty.
    /// </summary>
    private struct SaveDisplay
    {
        public string name;
        public string filePath;
        public string timeString;
        public SaveDisplay(string name, string filePath, string timeString)
        {
            this.name = name;
            this.filePath = filePath;
            this.timeString = timeString;
        }
    }
    /// <summary>
    /// Returns exactly five entries, slots 0 to 4 in order. Each is labelled "Empty", "Invalid" or
    /// "Save n", depending on whether its file exists and whether it loads with valid set.
    /// </summary>
    private List<SaveDisplay> GetSaves()
	{
        List<SaveDisplay> ret = new List<SaveDisplay>();
        for (int i = 0; i < 5; i += 1)
        {
            string file = Application.persistentDataPath + "/save" + i + ".dat";
            if (File.Exists(file))
            {
                // Load returns null when the file is missing, ruled out just above, or holds the
                // JSON "null": that is shown as invalid too.
                if (SaveFormatter.Load(i)?.valid != true)
                {
                    ret.Add(new SaveDisplay("Invalid", file, ""));
                }
                else
                {
                    ret.Add(new SaveDisplay("Save " + i, file, ""));
                }
            }
            else
            {
                ret.Add(new SaveDisplay("Empty", file, ""));
            }
            
        }
        return ret;
    }
    public void ShowSaves()
	{
        MainMenu.SetActive(false);
        Saves.SetActive(true);
        // Indexes saveButtonTexts by slot, so that array needs at least five entries or this
        // throws IndexOutOfRangeException.
        List<SaveDisplay> saves = GetSaves();
        for (int i = 0; i < saves.Count; i += 1)
        {
            saveButtonTexts[i].text = saves[i].name;
		}
    }
    public void ShowMainMenu()
    {
        MainMenu.SetActive(true);
        Saves.SetActive(false);
    }
    /// <summary>
    /// Each step starts in the completion callback of the one before: LoadingScreen is added,
    /// MainMenu is unloaded, TestScene is added, then LoadingScreen is unloaded and the save is
    /// applied. The save is therefore only read once TestScene's objects exist.
    /// </summary>
    public void LoadGame(int saveNum = 0)
	{
        // Recorded before any scene changes; for empty or invalid slots this is the only write of
        // currentSave.
        PlayerPrefs.SetInt("currentSave", saveNum);

        //Load scene
        AsyncOperation loadingScreenOperation = SceneManager.LoadSceneAsync("LoadingScreen", LoadSceneMode.Additive);
        loadingScreenOperation.completed += LoadingScreenOperation_completed0;
        void LoadingScreenOperation_completed0(AsyncOperation asyncOperation0)
        {
            AsyncOperation unloadMenu = SceneManager.UnloadSceneAsync("MainMenu");
            unloadMenu.completed += UnloadMenu_completed;
            void UnloadMenu_completed(AsyncOperation asyncOperation1)
            {
                AsyncOperation loadGameScene = SceneManager.LoadSceneAsync("TestScene", LoadSceneMode.Additive);
                loadGameScene.completed += LoadGameScene_completed;
                void LoadGameScene_completed(AsyncOperation asyncOperation2)
                {
                    AsyncOperation unloadLoadingScene = SceneManager.UnloadSceneAsync("LoadingScreen");
                    // The unload of LoadingScreen started above is not awaited, so the save is
                    // applied while it is still in progress. A save that is not valid starts a new
                    // game, as an empty slot does.
                    FormattedSave loadGame = SaveFormatter.SaveExists(saveNum) ? SaveFormatter.Load(saveNum) : null;
                    if (loadGame != null && loadGame.valid)
                    {
                        GameObject player = GameObject.FindGameObjectWithTag("Player");
                        GameObject ship = GameObject.FindGameObjectWithTag("Ship");
                        // Without both tagged objects nothing from the save is applied. The
                        // PlayerPrefs writes below are skipped too, leaving SystemX, SystemY,
                        // SystemZ and Fuel as they were.
                        if (player == null || ship == null)
                        {
                            return;
                        }
                        PlayerInfo playerInfo = player.GetComponent<PlayerInfo>();
                        Movement playerMove = player.GetComponent<Movement>();
                        NewShipMovement shipInfo = ship.GetComponent<NewShipMovement>();
                        playerMove.insideShip = loadGame.insideShip;
                        player.transform.position = new Vector3(loadGame.playerX, loadGame.playerY, loadGame.playerZ);
                        // Rotations are restored from saved Euler angles, the same form in which
                        // MakeSave records them.
                        player.transform.eulerAngles = new Vector3(loadGame.playerRotationX, loadGame.playerRotationY, loadGame.playerRotationZ);
                        ship.transform.position = new Vector3(loadGame.shipX, loadGame.shipY, loadGame.shipZ);
                        ship.transform.eulerAngles = new Vector3(loadGame.shipRotationX, loadGame.shipRotationY, loadGame.shipRotationZ);
                        shipInfo.landed = loadGame.shipLanded;
                        playerInfo.justSpawned = false;
                        playerInfo.health = loadGame.health;
                        playerInfo.shield = loadGame.shield;
                        playerInfo.hunger = loadGame.hunger;
                        playerInfo.thirst = loadGame.thirst;
                        playerInfo.radiation = loadGame.radiation;
                        playerInfo.stamina = loadGame.stamina;
                        PlayerPrefs.SetInt("SystemX", loadGame.systemX);
                        PlayerPrefs.SetInt("SystemY", loadGame.systemY);
                        PlayerPrefs.SetInt("SystemZ", loadGame.systemZ);
                        PlayerPrefs.SetInt("Fuel", loadGame.fuel);
                        
                        // Parses the "{id:count,...}" text that InvDictionaryToJson wrote; see
                        // that method for the format.
                        playerInfo.inventory = SaveFormatter.InvJsonToDictionary(loadGame.inventory);

                        PlayerPrefs.SetInt("currentSave", saveNum);

                        GameObject.FindGameObjectWithTag("MainLight").transform.eulerAngles = new Vector3(loadGame.sunRotationX, loadGame.sunRotationY, loadGame.sunRotationZ);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("Fuel", 0);
                        // Random.Range with ints excludes the upper bound, so a new system lands
                        // at X and Y from -1000 to 999, with Z fixed at 0 and no fuel.
                        PlayerPrefs.SetInt("SystemX", Random.Range(-1000, 1000));
                        PlayerPrefs.SetInt("SystemY", Random.Range(-1000, 1000));
                        PlayerPrefs.SetInt("SystemZ", 0);
                    }
                }
            }
        }
    }

    public void DeleteSave(int saveNum)
	{
        SaveFormatter.Delete(saveNum);
        // Rebuilding the list makes the deleted slot's button read "Empty".
        ShowSaves();
    }
    public void QuitGame()
	{
        Application.Quit();
	}
}
/// <summary>
/// Serialized with JsonUtility, so only these public fields reach the file. valid is false on a
/// freshly constructed object. MakeSave relies on that to mark a failed capture, and LoadGame
/// relies on it to tell a new game from a real save.
/// </summary>
[System.Serializable]
public class FormattedSave
{
    public bool valid;
    public bool insideShip;
    //Player info
    public float playerX = 0;
    public float playerY = 0;
    public float playerZ = 0;
    public float playerRotationX = 0;
    public float playerRotationY = 0;
    public float playerRotationZ = 0;
    //Ship info
    public float shipX = 0;
    public float shipY = 0;
    public float shipZ = 0;
    public float shipRotationX = 0;
    public float shipRotationY = 0;
    public float shipRotationZ = 0;
    //System location
    public int systemX;
    public int systemY;
    public int systemZ;
    //Player stats
    public float health;
    public float shield;
    public float hunger;
    public float thirst;
    public float radiation;
    public float stamina;
    public int fuel;
    /// <summary>
    /// Holds the inventory in the "{id:count,...}" text form rather than as nested JSON.
    /// </summary>
    public string inventory;
    public bool shipLanded;

    public float sunRotationX = 0;
    public float sunRotationY = 0;
    public float sunRotationZ = 0;
    
}
public class SaveFormatter : MonoBehaviour
{
    public static bool SaveExists(int i)
    {
        return File.Exists(Application.persistentDataPath + "/save" + i + ".dat");
    }
    /// <summary>
    /// Writes each entry as its item's integer id, a colon and the count, joined by commas inside
    /// braces. Ids 3 and 7 with counts 5 and 1 give "{3:5,7:1}", and an empty inventory gives "{}".
    /// </summary>
    public static string InvDictionaryToJson(Dictionary<ItemID, int> dict)
    {
        return "{" + string.Join(",", dict.Select(d => string.Format("{0}:{1}", (int)d.Key, d.Value))) + "}";
    }
    /// <summary>
    /// Strips the braces, then splits on commas and then on the colon: "{3:5,7:1}" gives 3 to 5 and
    /// 7 to 1, and "{}" leaves no pairs, so the result is empty. A repeated id makes Dictionary.Add
    /// throw ArgumentException, and a non-numeric part makes int.Parse throw FormatException.
    /// </summary>
    public static Dictionary<ItemID, int> InvJsonToDictionary(string str)
    {
        Dictionary<ItemID, int> dict = new Dictionary<ItemID, int>();
        str = str.Trim(new char[] { '{', '}' });
        string[] pairs = str.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string pair in pairs)
        {
            string[] keyValue = pair.Split(':');
            dict.Add((ItemID)int.Parse(keyValue[0]), int.Parse(keyValue[1]));
        }
        return dict;
    }
    /// <summary>
    /// movement is only looked up when playerInfo is null, so a caller that passes playerInfo must
    /// pass movement too. Without a tagged Ship or a player object the result is a bare
    /// FormattedSave with valid false.
    /// </summary>
    public static FormattedSave MakeSave(PlayerInfo playerInfo = null, Movement movement = null)
    {
        GameObject player = null;
        GameObject ship = GameObject.FindGameObjectWithTag("Ship");
        if (playerInfo == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                movement = player.GetComponent<Movement>();
                playerInfo = player.GetComponent<PlayerInfo>();
            }
        }
        else
        {
            player = playerInfo.gameObject;
        }
        if (player == null || ship == null)
        {
            return new FormattedSave();
        }
        Vector3 pos = Vector3.zero;
        Vector3 rot = Vector3.zero;
        // An inactive player takes its position and rotation from the object named "Pilot pos
        // tracker", or stays at zero if none exists. An active player is saved half a unit along
        // its own up direction.
        if (!player.activeSelf)
        {
            GameObject tracker = GameObject.Find("Pilot pos tracker");
            if (tracker != null)
            {
                pos = tracker.transform.position;
                rot = tracker.transform.eulerAngles;
            }
        }
        else
        {
            pos = player.transform.position + player.transform.up * .5f;
            rot = player.transform.eulerAngles;
        }
        NewShipMovement shipInfo = ship.GetComponent<NewShipMovement>();
        FormattedSave data = new FormattedSave()
        {
            valid = true,
            insideShip = movement.insideShip,

            playerX = pos.x,
            playerY = pos.y,
            playerZ = pos.z,
            playerRotationX = rot.x,
            playerRotationY = rot.y,
            playerRotationZ = rot.z,

            shipX = ship.transform.position.x,
            shipY = ship.transform.position.y,
            shipZ = ship.transform.position.z,
            shipRotationX = ship.transform.eulerAngles.x,
            shipRotationY = ship.transform.eulerAngles.y,
            shipRotationZ = ship.transform.eulerAngles.z,

            systemX = PlayerPrefs.GetInt("SystemX", 0),
            systemY = PlayerPrefs.GetInt("SystemY", 0),
            systemZ = PlayerPrefs.GetInt("SystemZ", 0),

            
            health = playerInfo.health,
            shield = playerInfo.shield,
            hunger = playerInfo.hunger,
            thirst = playerInfo.thirst,
            radiation = playerInfo.radiation,
            stamina = playerInfo.stamina,

            fuel = PlayerPrefs.GetInt("Fuel", 0),
            inventory = InvDictionaryToJson(playerInfo.inventory),
            shipLanded = shipInfo.landed,
        };
        // An object tagged MainLight must exist here, or FindGameObjectWithTag returns null and
        // reading its transform throws.
        Vector3 sunRot = GameObject.FindGameObjectWithTag("MainLight").transform.eulerAngles;
        data.sunRotationX = sunRot.x;
        data.sunRotationY = sunRot.y;
        data.sunRotationZ = sunRot.z;

        return data;
    }
    /// <summary>
    /// With no data the current scene is captured through MakeSave; either way the slot file is
    /// overwritten whole.
    /// </summary>
    public static void Save(int saveNum, FormattedSave data = null)
    {
        if (data == null)
        {
            data = MakeSave();
        }

        File.WriteAllText(Application.persistentDataPath + "/save" + saveNum + ".dat", JsonUtility.ToJson(data));
    }
    /// <summary>
    /// A missing file is left alone, so deleting an empty slot does nothing.
    /// </summary>
    public static void Delete(int saveNum)
	{
        string path = Application.persistentDataPath + "/save" + saveNum + ".dat";
        if (File.Exists(path))
        {
            File.Delete(path);
        }
	}
    /// <summary>
    /// A missing file logs an error and yields null rather than throwing, so callers must check the
    /// result.
    /// </summary>
    public static FormattedSave Load(int saveNum = 0)
    {
        string path = Application.persistentDataPath + "/save" + saveNum + ".dat";
        if (File.Exists(path))
        {
            return JsonUtility.FromJson<FormattedSave>(File.ReadAllText(path));
        }
        else
        {
            Debug.LogError("No save file at " + path);
            return null;
        }
    }
}

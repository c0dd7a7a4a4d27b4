/*
 * Shows and hides building renderers in the scene according to a level and a completion
 * percentage. GetPath turns a Level and a rate into a hierarchy path made of the root, a "Level N"
 * folder and a completion folder. SetEnabled looks that object up and toggles the renderers under
 * its direct children. Enable3D swaps one folder from its 2D child to its 3D child,
 * Enable3DCumulative repeats that for each threshold up to the rate, and the Show methods set
 * every level and threshold at once.
 */
using UnityEngine;

/// <summary>
/// This scripts controls which buildings appear for different levels.
/// For example, we don't want any 3D buildings before lvl2
/// </summary>
public class ProgressManager {
    /// <summary>
    /// GetPath indexes SECTION by this enum's value, so the two orders must match; MAX is used only
    /// as the loop bound over the five real entries.
    /// </summary>
    public enum Level {
        _1,
        _2,
        _3,
        _4,
        All,
        MAX,
    }
    
    public enum Constant {
        CompletionDivisions = 5, // this gives us 4 stages, and an "All" stage
    }
    
    private const string	ROOT						= "Objects Layout FOR ARTISTS";
    private const string	LEVEL						= "Level ";
    private const string	_2D							= "2D";
    private const string	_3D							= "3D";
    public static readonly
    string[]	SECTION		= new string[] {"1","2","3","4","All"};

    /* matching to Constant.CompletionDivisions, which currently = 5, as there are 4 stages, and an "All" stage*/
    public static int[] CompletionLimit = new int[] {
        0,
        25,
        50,
        75,
        100
    };

    public static void Enable3D(ProgressManager.Level aLevel, int aCompletionRate) {
        if(aCompletionRate == 0) {
            return;
        }
        
        string path = GetPath(aLevel, aCompletionRate);
        SetEnabled(path + _2D, false);
        SetEnabled(path + _3D, true);
    }
    
    /// <summary>
    /// 0% = display _2D only.
    /// 25% = display 25% _3D structures and all _2D structures
    /// By convention, aCompletionRate should be either 0, 25, 50, 75, 100.
    /// </summary>
    public static void Enable3DCumulative(ProgressManager.Level aLevel, int aCompletionRate) {
        if(aCompletionRate == 0) {
            return;
        }
        
        // Index 0, the 0% entry, is skipped because Enable3D would ignore it. A rate of 50
        // switches the 25 and 50 folders, and a rate of 60 switches the same two, since no 60
        // folder exists.
        for(int i=1; i<(int)ProgressManager.Constant.CompletionDivisions; i++) {
            if(aCompletionRate >= CompletionLimit[i]) {
                Enable3D(aLevel, CompletionLimit[i]);
            }
        }
        // Passing 1 gets past the zero check in Enable3D while GetPath still maps it to the "0"
        // folder, so any positive rate also switches the base folder.
        if(aCompletionRate > 0) {
            Enable3D(aLevel, 1);
        }
    }
    
    public static void Enable3DCumulative(int aLevel, int aCompletionRate) {
        // Takes a one-based level, so 1 maps to Level._1 and 5 maps to Level.All.
        Enable3DCumulative((Level)(aLevel-1), aCompletionRate);
    }
    
    public static void Show2DOnly() {
        for(int j=0; j<(int)Level.MAX; j++) {
            for(int i=0; i<(int)Constant.CompletionDivisions; i++) {
                string path = GetPath((Level)j, CompletionLimit[i]);
                SetEnabled(path + _3D, false);
                SetEnabled(path + _2D, true);
            }
        }
    }
    
    public static void Show3DOnly() {
        for(int j=0; j<(int)Level.MAX; j++) {
            for(int i=0; i<(int)Constant.CompletionDivisions; i++) {
                string path = GetPath((Level)j, CompletionLimit[i]);
                SetEnabled(path + _3D, true);
                SetEnabled(path + _2D, false);
            }
        }
    }
    
    public static void ShowAll() {
        for(int j=0; j<(int)Level.MAX; j++) {
            for(int i=0; i<(int)Constant.CompletionDivisions; i++) {
                string path = GetPath((Level)j, CompletionLimit[i]);
                SetEnabled(path + _3D, true);
                SetEnabled(path + _2D, true);
            }
        }
    }
    
    public static string GetPath(Level aLevel, int aCompletionRate) {
        string buildingPath = ROOT;
        buildingPath += "/";
        buildingPath += LEVEL + SECTION[(int)aLevel];

        // Only the four numbered levels get a completion subfolder; Level.All ends at its level
        // folder.
        if((int)aLevel < (int)Level.All) {
            buildingPath += "/";
            // Walks the thresholds from the highest down and appends the first one not above the
            // rate: 60 gives "50", 100 gives "100" and 1 gives "0".
            for(int i=4;  i >= 0; i--) {
                if(aCompletionRate >= CompletionLimit[i]) {
                    buildingPath += CompletionLimit[i].ToString();
                    break;
                }
            }
        }
        buildingPath += "/";
        
        return buildingPath;
    }
    
    public static void SetEnabled(string aPath, bool isEnabled) {
        GameObject root = GameObject.Find(aPath);
        if(root == null) {
            return;
        }
        Component[] components = root.GetComponentsInChildren<Component>();
        foreach(Component component in components) {
            // Only direct children of the found object are handled, and each child is visited once
            // for every component it carries, setting the same value each time.
            if((component.transform.parent == root.transform)) {
                if(component.tag == "Building") {
                    // For a child tagged Building, only the last Renderer found in its hierarchy
                    // is toggled, and any other renderers under it keep their state.
                    Component[] allComponents = component.GetComponentsInChildren(typeof(Renderer));

                    if (allComponents.Length > 0)
                        (allComponents[allComponents.Length - 1] as Renderer).enabled = isEnabled;
                }
                else {
                    SkinnedMeshRenderer[] skinnedMeshRendererList = component.GetComponentsInChildren<SkinnedMeshRenderer>();
                    if(skinnedMeshRendererList.Length > 0) {
                        foreach(SkinnedMeshRenderer skinnedMeshRenderer in skinnedMeshRendererList) {
                            skinnedMeshRenderer.enabled = isEnabled;
                        }
                    }
                    
                    Renderer[] rendererList = component.GetComponentsInChildren<Renderer>();
                    if(rendererList.Length > 0) {
                        foreach(Renderer renderer in rendererList) {
                            renderer.enabled = isEnabled;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// This script is mainly for the artists. Since we want to freeze all the scripts on the base objects while still displaying the objects in the proper progress sequence,
    /// we disable the building and HP bar scripts under the root object.
    /// </summary>
    public static void DisableAllScripts() {
        GameObject root = GameObject.Find(ROOT);
        if(root == null) {
            return;
        }
        foreach(Building building in root.GetComponentsInChildren<Building>()) {
            building.enabled = false;
        }
        foreach(HPBar hpBar in root.GetComponentsInChildren<HPBar>()) {
            hpBar.enabled = false;
        }
    }
}

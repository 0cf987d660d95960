// Small working replacement of the Adventure Creator toolkit, which can't be had here: not the
// toolkit. It holds only the members that src/ calls, written from those calls, and the fields that
// the host fills as the toolkit's own data (variables, speech lines, menus, inventory) would.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AC
{
    public static class KickStarter
    {
        public static Player player;
        public static MainCamera mainCamera;
        public static RuntimeInventory runtimeInventory;
        public static Dialog dialog;
        public static StateHandler stateHandler;
        public static SpeechManager speechManager;
        public static RuntimeLanguages runtimeLanguages;
        public static CursorManager cursorManager;
    }

    public class GVar
    {
        public int id;
        // Booleans (1 or 0), integers and floats are all kept as one number.
        public float val;
        public string textVal;

        public GVar(int id)
        {
            this.id = id;
        }
    }

    public class PresetValue
    {
        public int id;
        public float val;
        public string textVal;

        public PresetValue(GVar _var)
        {
            id = _var.id;
            val = _var.val;
            textVal = _var.textVal;
        }
    }

    /// <summary>A store of variables by id; a variable not yet held is added when first used.</summary>
    public class VariableStore<T>
    {
        public static List<GVar> vars = new List<GVar>();

        static GVar Get(int id)
        {
            var v = vars.Find(x => x.id == id);
            if (v == null)
                vars.Add(v = new GVar(id));
            return v;
        }

        public static bool GetBooleanValue(int id) => Get(id).val == 1f;
        public static void SetBooleanValue(int id, bool value) => Get(id).val = value ? 1f : 0f;
        public static void SetIntegerValue(int id, int value) => Get(id).val = value;
        public static float GetFloatValue(int id) => Get(id).val;
        public static void SetFloatValue(int id, float value) => Get(id).val = value;
        public static string GetStringValue(int id) => Get(id).textVal;
        public static void SetStringValue(int id, string value) => Get(id).textVal = value;
    }

    public class GlobalVariables : VariableStore<GlobalVariables>
    {
    }

    /// <summary>The open scene's variables: the host gives each scene a new list.</summary>
    public class LocalVariables : VariableStore<LocalVariables>
    {
    }

    public static class Options
    {
        static int language;

        /// <summary>The current language index, 0 being the original text.</summary>
        public static int GetLanguage() => language;
        public static void SetLanguage(int index) => language = index;
    }

    public class SpeechLine
    {
        public int lineID;
        public string text;
        // The text in language 1, 2, ... in order.
        public List<string> translationText = new List<string>();
    }

    public class SpeechManager
    {
        public List<SpeechLine> lines = new List<SpeechLine>();

        public SpeechLine GetLine(int lineID) => lines.Find(l => l.lineID == lineID);
    }

    public class RuntimeLanguages
    {
        public string GetTranslation(string originalText, int lineID, int language)
        {
            var line = KickStarter.speechManager.GetLine(lineID);
            return line != null && language > 0 && language <= line.translationText.Count ? line.translationText[language - 1] : originalText;
        }
    }

    public static class PlayerMenus
    {
        public static List<Menu> menus = new List<Menu>();

        public static Menu GetMenuWithName(string menuName) => menus.Find(m => m.title == menuName);

        public static MenuElement GetElementWithName(string menuName, string elementName) =>
            GetMenuWithName(menuName)?.elements.Find(e => e.title == elementName);
    }

    public class Menu
    {
        public string title;
        public bool isOn = true;
        public List<MenuElement> elements = new List<MenuElement>();
        public List<MenuElement> visibleElements = new List<MenuElement>();

        public void TurnOff(bool doFade) => isOn = false;
        public void ResetVisibleElements() => visibleElements = elements.FindAll(e => e.IsVisible);

        // Nothing is drawn here, so there is no layout to work out again.
        public void Recalculate()
        {
        }
    }

    public class MenuElement
    {
        public string title;
        public bool IsVisible = true;
        // The UI objects linked to the element's slots.
        public List<GameObject> uiSlots = new List<GameObject>();

        public GameObject GetObjectToSelect(int slotIndex) => slotIndex < uiSlots.Count ? uiSlots[slotIndex] : null;
    }

    public class MenuInventoryBox : MenuElement
    {
        /// <summary>The slot of the item among those carried, -1 when it isn't carried.</summary>
        public int GetItemSlot(int itemID) => KickStarter.runtimeInventory.localItems.FindIndex(i => i.id == itemID);
    }

    public class InvItem
    {
        public int id;
        public string label;

        public override string ToString() => label;
    }

    public class RuntimeInventory
    {
        public List<InvItem> localItems = new List<InvItem>();
        public InvItem SelectedItem;

        public void Remove(InvItem item) => localItems.Remove(item);
        public void SetNull() => SelectedItem = null;
        public int GetNumberOfItemsCarried() => localItems.Count;
    }

    public class Player
    {
        // Set while the player walks to a point.
        public bool pathfinding;

        public void Halt(bool haltNavMesh) => pathfinding = false;
        public bool IsPathfinding() => pathfinding;
    }

    public class Dialog
    {
        public bool audioPlaying;

        public bool AudioIsPlaying() => audioPlaying;
    }

    public class StateHandler
    {
        public bool inGameplay = true;

        public bool IsInGameplay() => inGameplay;
    }

    public class CursorIcon
    {
        public Texture texture;
    }

    public class CursorManager
    {
        public CursorIcon waitIcon = new CursorIcon();
        public CursorIcon pointerIcon = new CursorIcon();
        public CursorIcon walkIcon = new CursorIcon();
        public CursorIcon mouseOverIcon = new CursorIcon();
        public List<CursorIcon> cursorIcons = new List<CursorIcon>();
    }

    public class MainCamera
    {
        public GameCamera2D attachedCamera;
        // Width over height that the view is limited to; 0 sets none.
        public float aspectRatio;

        /// <summary>The rect inset to the aspect ratio: its x and y are the side and top margins.</summary>
        public Rect LimitMenuToAspect(Rect rect)
        {
            if (aspectRatio <= 0f)
                return rect;
            if (rect.width / rect.height > aspectRatio)
            {
                float width = rect.height * aspectRatio;
                return new Rect(rect.x + (rect.width - width) / 2f, rect.y, width, rect.height);
            }
            float height = rect.width / aspectRatio;
            return new Rect(rect.x, rect.y + (rect.height - height) / 2f, rect.width, height);
        }
    }

    public class GameCamera2D : MonoBehaviour
    {
        public Vector2 constrainHorizontal;
        public Vector2 constrainVertical;
    }

    public class Sound : MonoBehaviour
    {
        public void Play() => GetComponent<AudioSource>().Play();
    }

    public enum ActionCategory { Custom }
    public enum VariableLocation { Global, Local }
    public enum VariableType { Boolean, Integer, String, Float }

    public class ActionParameter
    {
        public int ID;
        public int intValue;
    }

    public class Action
    {
        public bool isDisplayed;
        public ActionCategory category;
        public string title;
        public string description;
        public bool isRunning;
        public float defaultPauseTime = 0.1f;

        /// <summary>Does the action; seconds above 0 ask to be run again after that wait.</summary>
        public virtual float Run() => 0f;

        public virtual void AssignValues(List<ActionParameter> parameters)
        {
        }

        /// <summary>The int value of the list's parameter with that ID, else the field's value.</summary>
        protected int AssignInteger(List<ActionParameter> parameters, int _parameterID, int field)
        {
            var parameter = _parameterID >= 0 ? parameters.Find(p => p.ID == _parameterID) : null;
            return parameter != null ? parameter.intValue : field;
        }
    }

    public class ActionList : MonoBehaviour
    {
        public List<Action> actions = new List<Action>();
        public List<ActionParameter> parameters = new List<ActionParameter>();

        /// <summary>Runs the actions in order on the frame loop, starting at once.</summary>
        public void Interact() => StartCoroutine(RunActions());

        IEnumerator RunActions()
        {
            foreach (var action in actions)
            {
                action.AssignValues(parameters);
                for (float wait = action.Run(); wait > 0f; wait = action.Run())
                    for (float waited = 0f; waited < wait; waited += Time.deltaTime)
                        yield return null;
            }
        }
    }

    public class Cutscene : ActionList
    {
    }

    public class Interaction : ActionList
    {
    }
}

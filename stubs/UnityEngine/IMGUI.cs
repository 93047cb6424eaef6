// Stand-in for the engine's immediate-mode GUI (GUI, GUIContent, GUIStyle, GUIStyleState, RectOffset,
// GUIUtility, Event, Texture2D), as the level editor's OnGUI and its ComboBox call it. Nothing is drawn:
// the host or a test queues clicks and text, and the controls answer them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType
	{
		MouseUp,
		Repaint
	}

	public enum FocusType
	{
		Passive
	}

	public class Event
	{
		public EventType type = EventType.Repaint;
		// In GUI coordinates: origin top left, y down.
		public Vector2 mousePosition;
		// Set once a control has taken the click.
		internal bool used;

		public static Event current = new Event();

		public EventType GetTypeForControl(int controlID)
		{
			return type;
		}
	}

	public static class GUIUtility
	{
		internal static int nextControlID;

		// Ids count up through one OnGUI round, so a control keeps its id from frame to frame.
		public static int GetControlID(FocusType focus)
		{
			return ++nextControlID;
		}
	}

	public static class GUI
	{
		private static Queue<Vector2> clicks = new Queue<Vector2>();
		private static Queue<string> texts = new Queue<string>();

		// What the last OnGUI round drew that a click can take: each button's and list entry's label and rect.
		public static readonly List<KeyValuePair<string, Rect>> drawn = new List<KeyValuePair<string, Rect>>();

		// Test/host hook: a click (press and release) at a GUI point, answered in a later OnGUI round.
		public static void QueueClick(Vector2 point)
		{
			clicks.Enqueue(point);
		}

		// Test/host hook: text typed into the next TextField drawn.
		public static void QueueText(string text)
		{
			texts.Enqueue(text);
		}

		// Called by the frame loop before each OnGUI round: the next queued click (if any) becomes the
		// current event; a click no control took in the round before is dropped.
		public static void NextEvent()
		{
			GUIUtility.nextControlID = 0;
			drawn.Clear();
			Event e = new Event();
			if(clicks.Count > 0)
			{
				e.type = EventType.MouseUp;
				e.mousePosition = clicks.Dequeue();
			}
			Event.current = e;
		}

		// Takes the current click if it lies inside r.
		private static bool TakeClick(Rect r)
		{
			Event e = Event.current;
			if(e.type != EventType.MouseUp || e.used || !r.Contains(e.mousePosition))
				return false;
			e.used = true;
			return true;
		}

		public static bool Button(Rect position, string text)
		{
			drawn.Add(new KeyValuePair<string, Rect>(text, position));
			return TakeClick(position);
		}

		public static bool Button(Rect position, GUIContent content, string style)
		{
			return Button(position, content.text);
		}

		public static void Box(Rect position, string text, string style)
		{
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			if(texts.Count == 0)
				return text;
			string t = texts.Dequeue();
			return t.Length > maxLength ? t.Substring(0, maxLength) : t;
		}

		// Cells are laid out xCount per row, filling the rectangle; a click in a cell selects it.
		public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
		{
			int rows = (contents.Length + xCount - 1) / xCount;
			for(int c = 0; c < contents.Length; c++)
			{
				drawn.Add(new KeyValuePair<string, Rect>(contents[c].text, new Rect(position.x + c % xCount * position.width / xCount,
					position.y + c / xCount * position.height / rows, position.width / xCount, position.height / rows)));
			}
			Vector2 p = Event.current.mousePosition;
			if(rows == 0 || !TakeClick(position))
				return selected;
			int col = (int)((p.x - position.x) * xCount / position.width);
			int row = (int)((p.y - position.y) * rows / position.height);
			int i = row * xCount + col;
			return i < contents.Length ? i : selected;
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}

	public class Texture2D
	{
		public int width;
		public int height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		// Height of one line of text in pixels.
		private const float LineHeight = 16f;

		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public RectOffset padding = new RectOffset();

		// Height the content takes at the given width: its lines plus the padding.
		public float CalcHeight(GUIContent content, float width)
		{
			int lines = content.text.Split('\n').Length;
			return lines * LineHeight + padding.top + padding.bottom;
		}
	}
}

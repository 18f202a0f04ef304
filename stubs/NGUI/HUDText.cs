// Stand-in for NGUI's HUD Text add-on: it keeps each entry for its time instead of drawing it.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    public class Entry
    {
        public string text;
        public Color color;
        public float until;
    }

    public List<Entry> Entries = new List<Entry>();

    public bool isVisible { get { return Entries.Count > 0; } }

    public void Add(object obj, Color c, float stayDuration)
    {
        Entry e = new Entry();
        e.text = obj is float ? ((float)obj).ToString("+0;-0") : obj.ToString();
        e.color = c;
        e.until = Time.unscaledTime + stayDuration;
        Entries.Add(e);
    }

    void Update()
    {
        Entries.RemoveAll(delegate(Entry e) { return e.until < Time.unscaledTime; });
    }
}

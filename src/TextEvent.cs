/*
 * Holds a named list of speaker and line entries as an asset, and writes them to a plain-text
 * script in the data folder when run from the inspector menu.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class TextEvent : ScriptableObject {
    public string event_name;
    public List<TextParameter> parameters = new List<TextParameter>();

    [ContextMenu("TextExport")]
    public void TextExport() {
        // The false argument overwrites any existing file with the same event_name.
        StreamWriter sw = new StreamWriter(Application.dataPath + "/" + this.event_name + ".txt", false);
        string text = string.Empty;
        for (int i = 0; i < this.parameters.Count; i++) {
            string character = this.parameters[i].character.ToString();
            string line = this.parameters[i].text;
            // An EMPTY speaker writes four blank lines with no name or text, so the line's text is
            // dropped.
            if (this.parameters[i].character == SelectCharacter.EMPTY) {
                text += "\n\n\n\n";
                continue;
            }
            text += character + ":\n" + line + "\n\n";
        }
        sw.WriteLine(text);
        sw.Flush();
        sw.Close();
    }
}

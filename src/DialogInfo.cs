/*
 * Serializable record pairing a dialog line with its ID and type; the second constructor copies
 * its arguments into the public fields.
 */
using System;

[Serializable]
public class DialogInfo
{

    public int ID;
    public string Dialog;
    public string Type;
    public DialogInfo()
    {

    }

    public DialogInfo(int ID, string Dialog, string Type)
    {
        this.ID = ID;
        this.Dialog = Dialog;
        this.Type = Type;
    }
}

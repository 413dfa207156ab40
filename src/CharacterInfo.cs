/*
 * Serializable record of one character's ID, name, speed, rarity, price and type, with a
 * constructor that copies each argument into the matching public field.
 */
using System;

[Serializable]
public class CharacterInfo
{
    public int ID;
    public string Name;
    public float Speed;
    public string Rarity;
    public float Price;
    public string Type;

    public CharacterInfo()
    {

    }

    public CharacterInfo(int ID, string Name, float Speed, string Rarity, float Price, string Type)
    {
        this.ID = ID;
        this.Name = Name;
        this.Speed = Speed;
        this.Rarity = Rarity;
        this.Price = Price;
        this.Type = Type;
    }
}

/// <summary>
/// Meteor kinds. The values index Resources.LoadAll("Model/Meteor"), so the models sort in this
/// order.
/// </summary>
public enum MeteorType
{
    eWhite,
    eBlue,
    eGreen,
    eRed
}

public enum ERegistrationItemStatus
{
    /// <summary>
    /// Selected is 0, so an unset status reads as Selected.
    /// </summary>
    Selected,   //领取了奖励
    Normal,     //正常变灰未领取
    Active      //正常未变灰，可领取
}

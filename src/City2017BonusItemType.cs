// What a bonus item on the road gives.
public enum City2017BonusItemType { Money, Fuel, Healt }

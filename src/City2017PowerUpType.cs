// What a power-up gave, for the phone notice.
public enum City2017PowerUpType { Money, Fuel, Healt }

// The tail and trunk lamps of a car that a crash can break.
public enum CarLightType { TailLightBrakeL, TailLightBrakeR, TrunkLightBrakeL, TrunkLightBrakeR, TrunkLightRevL, TrunkLightRevR }

// How the player steers: tilt with pedals, or the on-screen wheel.
public enum City2017UserSteeringType { Accelerator, Wheel }

// Whether the car is in the service stand.
public enum City2017ServiceStatus { CarOut, CarIn }

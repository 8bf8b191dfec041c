// What a stop detector is for: a client, the fuel pump or the service.
public enum CarDetectorType { Passenger, Fuel, Service }

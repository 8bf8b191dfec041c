// State of the engine v1 street client.
public enum Taxi1TrafficClientManagerAction { NoClient, ClientWaiting, ClientInCar, ClientWaitingToKill }

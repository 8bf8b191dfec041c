// Gender of a client model.
public enum PassengerGender { MALE, FAMALE }

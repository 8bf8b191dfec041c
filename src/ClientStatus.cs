// Mood of the client in the car; only a Happy client tips.
public enum ClientStatus { Happy, Normal, Angry }

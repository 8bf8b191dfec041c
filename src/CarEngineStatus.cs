// Engine switch of the player's car.
public enum CarEngineStatus { On, Off, Broken }

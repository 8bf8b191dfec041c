// Size of a crash during a fare, as City2017CarDestroyDetector grades it.
public enum CollisionPenelityType { Low, Normal, Big }

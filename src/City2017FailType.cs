// Why a fare failed: out of time or the client got hurt.
public enum City2017FailType { Time, Damaged }

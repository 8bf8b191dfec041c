// Kind of wait before the corner bonus comes back; a field type only, no member is read.
public enum DelayType { }

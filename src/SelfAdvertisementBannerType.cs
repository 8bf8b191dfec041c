// Shape of an own-game banner.
public enum SelfAdvertisementBannerType { Wide, Square }

// Where on its screen an own-game banner sits.
public enum SelfAdvertisementBannerPosition { Top, Bottom, Corner }

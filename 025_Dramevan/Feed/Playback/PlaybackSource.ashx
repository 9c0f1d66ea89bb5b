<%@ WebHandler Class="Dramevan.Web.Feed.Playback.PlaybackSource" %>

<%@ WebHandler Class="Dramevan.Web.Feed.LiveSource" %>

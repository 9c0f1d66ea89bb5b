// The comments page: live comments through the comments hub.
$(function () {
    var hub = $.connection.commentsHub, list = $("#comments");
    hub.client.setupUI = function (superUser) { $("#commentForm").toggle(true); };
    hub.client.setRecordingStatus = function (recording) { $("#recording").text(recording ? "Recording" : "Not recording"); };
    hub.client.clearComments = function () { list.empty(); };
    hub.client.addNewMessageToPage = function (ms, name, message, status, id) {
        list.append($("<tr/>").append($("<td/>").text(ms), $("<td/>").text(name), $("<td/>").text(message), $("<td/>").text(status)));
    };
    $.connection.hub.start({ transport: "longPolling" }).done(function () {
        hub.server.setupGroup();
        $("#commentForm").submit(function () {
            hub.server.send($("#commentName").val(), $("#commentText").val(), $("#commentStatus").val());
            $("#commentText").val("");
            return false;
        });
    });
});

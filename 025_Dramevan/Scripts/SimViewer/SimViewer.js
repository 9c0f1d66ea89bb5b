// The recorder pages: the recording status from the server status hub, stop video, shut down, and sessions made from a CPR card.
$(function () {
    function url(action) { return $.routeManager.action({ controller: 'SimViewer', action: action }); }
    var hub = $.connection && $.connection.serverStatusHub;
    if (hub && $('#status').length) {
        hub.client.setRecordingStatus = function (active, recording, host, user, maxTime, id) {
            $('#status').text(!active ? 'No session' + (maxTime ? ': the maximum recording time was reached' : '') : (recording ? 'Recording ' : 'Not recording ') + id + (host ? ' (' + host + ' ' + user + ')' : ''));
        };
        hub.client.redirectingToDebrief = function () { $('#status').text('Opening the debrief'); };
        $.connection.hub.start({ transport: 'longPolling' });
    }
    $('#stopVideo').click(function () { $.post(url('StopVideo')); });
    $('#shutdown').click(function () { $.post(url('Shutdown')); });
    $('#cprImport').click(function () {
        $.get($(this).data('url'), function (xml) {
            $('#cprError').text($(xml).find('errorMessage').text());
            $('#episodes').empty();
            $(xml).find('TimeStamp').each(function () {
                var t = $(this).text();
                $('#episodes').append($('<li/>').append($('<input type="checkbox" name="cprCardDataEpisodeTimeStamps"/>').val(t), ' ', t));
            });
        });
    });
    $('#cprForm').submit(function () {
        $.post(url('OpenCPRCardData'), $(this).serialize(), function (r) { $('#cprError').text('Session ' + r.SimId); });
        return false;
    });
});

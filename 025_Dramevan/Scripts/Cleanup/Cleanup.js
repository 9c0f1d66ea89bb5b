// Server settings: "Run cleanup now" opens the cleanup page, which starts the cleanup of old sessions.
$(function () {
    $('#btnRunCleanupNow').click(function () { location.href = $.routeManager.action({ controller: 'Cleanup', action: 'Cleanup' }); });
});

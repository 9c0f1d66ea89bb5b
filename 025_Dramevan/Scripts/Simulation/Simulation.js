// Archive: favourite, share link, file check and export of a session.
$(function () {
    function id(el) { return $(el).closest('[data-id]').data('id'); }
    function url(action) { return $.routeManager.action({ controller: 'Simulation', action: action }); }
    $('a.favorite').click(function () {
        var a = $(this);
        $.getJSON(url('ToggleFavorite'), { id: id(a) }, function (r) { if (r.Result === 'True') a.toggleClass('on'); });
        return false;
    });
    $('a.share').click(function () {
        $.getJSON(url('GetSimulationShortcut'), { id: id(this) }, function (r) {
            prompt(r.Description + ' ' + r.CaseName, r.Host + '/' + r.Token);
        });
        return false;
    });
    $('.details[data-id]').each(function () {
        $.getJSON(url('Verify'), { id: id(this) }, function (r) { $('#verify').text(r.Data ? 'present' : 'missing'); });
    });
    $('#exportForm').submit(function () {
        var f = $(this);
        $('#exportStatus').text('Preparing…');
        $.ajax({ type: 'POST', url: f.attr('action'), data: f.serialize() }).done(function (data, status, xhr) {
            $('#downloadForm [name=sessionId]').val(xhr.getResponseHeader('Session-id'));
            $('#downloadForm').submit();
            $('#exportStatus').text('');
        });
        return false;
    });
});

// Advanced search: the pager posts the search form for the page chosen.
$(function () {
    $('.pager a[data-page]').click(function () {
        var form = $('#advancedSearch');
        form.attr('action', $.routeManager.action({ controller: 'Simulation', action: 'AdvancedSearch', id: $(this).data('page') })).submit();
        return false;
    });
});

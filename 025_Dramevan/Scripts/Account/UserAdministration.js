// Users page: delete a user unless he is the last administrator.
$(function () {
    $('a.delete-user').click(function () {
        var name = $(this).data('name');
        $.getJSON($.routeManager.action({ controller: 'Account', action: 'CanDeleteUser' }), { username: name }, function (r) {
            if (!r.success) { alert(r.message); return; }
            if (confirm('Delete ' + name + '?'))
                $.post($.routeManager.action({ controller: 'Account', action: 'DeleteUser' }), { username: name }, function () { location.reload(); });
        });
        return false;
    });
});

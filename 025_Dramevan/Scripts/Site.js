// Site-wide behaviour: links that ask first, forms answered with JSON (log on, create user).
$(function () {
    $(document).on('click', 'a.confirm', function () { return confirm('Are you sure?'); });
    $(document).on('submit', 'form.json-form', function () {
        var form = $(this);
        $.post(form.attr('action'), form.serialize(), function (r) {
            if (typeof r === 'object') {
                if (r.success) location.href = r.url || (r.login === false ? location.href : $.routeManager.action({}));
            } else {
                form.closest('div').replaceWith(r);
            }
        });
        return false;
    });
});

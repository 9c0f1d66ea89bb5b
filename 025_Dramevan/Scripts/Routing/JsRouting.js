// Client side of the routes the server writes ($.routeManager.routes): builds a url from route values.
(function ($) {
    $.routeManager = {
        routes: [],
        constraintTypeDefs: {
            excludeValues: function (values) { return function (v) { return $.inArray(String(v).toLowerCase(), $.map(values || [], function (x) { return x.toLowerCase(); })) < 0; }; }
        },
        action: function (values) {
            var root = $('base').attr('href') || '/';
            for (var i = 0; i < this.routes.length; i++) {
                var r = this.routes[i], v = $.extend({}, r.defaults, values), ok = true;
                var url = r.url.replace(/\{(\w+)\}/g, function (m, k) {
                    var x = v[k]; delete v[k];
                    if (x === undefined || x === null || x === '') { if (r.defaults && r.defaults[k] !== undefined) return ''; ok = false; }
                    return x === undefined || x === null ? '' : encodeURIComponent(x);
                });
                if (!ok) continue;
                var q = $.param($.grep($.map(v, function (x, k) { return r.defaults && k in r.defaults ? null : { name: k, value: x }; }), function (x) { return x; }));
                return root + url.replace(/\/+$/, '') + (q ? '?' + q : '');
            }
            return root;
        }
    };
})(jQuery);

// Devices on the configuration page: the searches fill in what they found, a found device is added
// (Device/Create), the USB devices come from the directory hub; the list is saved or a device deleted.
$(function () {
    var done = function (r) { if (r && r.Success === false) alert(r.Message); else location.reload(); };
    $('.device-search').each(function () { var d = $(this); $.get(d.data('url'), function (html) { d.replaceWith(html); }); });
    $(document).on('submit', 'form.add-device, #deviceForm', function () { $.post(this.action, $(this).serialize(), done); return false; });
    $('a.delete-device').click(function () { if (confirm('Delete this device?')) $.post(this.href, function (m) { if (m) alert(m); else location.reload(); }); return false; });
    var hub = $.connection.directoryHub, create = $.routeManager.action({ controller: 'Device', action: 'Create' });
    hub.client.devicesUpdate = function (devices) {
        var list = $('#usbDevices').empty();
        $.each(devices, function (i, d) {
            list.append($('<form class="add-device" method="post"/>').attr('action', create).append($('<input type="hidden" name="DeviceType" value="usb"/>'),
                $('<input type="hidden" name="UsbDeviceId"/>').val(d.Id), $('<span/>').text(d.Name + ' '), $('<input type="submit" value="Add"/>')));
        });
    };
    $.connection.hub.start({ transport: 'longPolling' });
});

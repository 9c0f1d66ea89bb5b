// Stand-in for the ATL (Active Template Library) performance-counter classes compiled into the
// native half of 015's mixed-mode assembly, under their obfuscated names. The code only passes
// pointers to them, so each is an empty struct.
namespace ATL
{
    public struct ve { }
    public struct wh { }
    public struct wj { }
    public struct wl { }
    public struct wn { }
    public struct wp { }
    public struct wr { }
    public struct wt { }
    public struct wv { }
    public struct wx { }
    public struct wz { }
    public struct xb { }
    public struct xd { }
    public struct xf { }
    public struct xh { }
}

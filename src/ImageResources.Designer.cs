#pragma warning disable 1591

[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class ImageResources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    internal ImageResources() {
    }
    
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        if (object.ReferenceEquals(resourceMan, null)) {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ResourceKeyLookup.aez(1904692788), typeof(ImageResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    
    internal static global::System.Globalization.CultureInfo GetCulture() {
        return resourceCulture;
    }
    
    internal static void SetCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }
    
    internal static System.Drawing.Bitmap GetImage01() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692837), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage02() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692848), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage03() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904703261), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage04() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692863), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage05() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692819), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage06() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692903), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage07() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692917), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage08() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692869), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage09() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692882), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage10() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692965), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage11() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692974), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage12() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692989), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage13() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692938), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage14() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692952), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage15() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693032), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage16() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693045), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage17() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692997), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage18() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693011), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage19() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693088), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage20() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693104), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage21() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693057), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage22() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693072), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage23() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693155), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage24() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693167), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage25() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693181), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage26() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693132), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage27() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693145), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage28() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693218), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage29() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693230), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage30() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693246), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage31() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693198), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage32() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904693211), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage33() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904691238), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage34() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904692280), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage35() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904691252), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage36() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904691201), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage37() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904691210), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage38() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904691224), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage39() {
        object obj = GetResourceManager().GetObject(ResourceKeyLookup.aez(1904691306), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
}
#pragma warning restore 1591

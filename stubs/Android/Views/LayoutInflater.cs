// Stand-in of Android.Views.LayoutInflater (part of the Android stand-in, see README.md): parses the
// layout XML under Platform.ResourcesDir (standard android: attributes) into widget objects.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
	public partial class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace A = "http://schemas.android.com/apk/res/android";

		protected LayoutInflater(Context context) { Context = context; }

		public Context Context { get; private set; }

		public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

		public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var path = Android.Host.ResourceIds.PathOf(resource);
			if (path == null)
				throw new InflateException("Resource ID #0x" + resource.ToString("x") + " (" + Android.Host.ResourceIds.NameOf(resource) + ") has no layout file");
			var doc = XDocument.Load(path);
			var el = doc.Root;
			if (el.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot)
					throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren(root, el);
				return root;
			}
			// With a null root, the top view still gets FrameLayout params from MakeLayoutParams.
			// Android leaves a rootless view's layout params unset.
			var view = Create(el, root);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		View Create(XElement el, ViewGroup parent)
		{
			if (el.Name.LocalName == "include")
			{
				// Only android:id is carried over from the include tag. Android also applies the
				// tag's layout_width, layout_height and visibility to the included view.
				var v = Inflate(ResourceRef((string)el.Attribute("layout"), "layout"), null, false);
				var incId = (string)el.Attribute(A + "id");
				if (incId != null) v.Id = IdRef(incId);
				return v;
			}
			var view = NewView(el.Name.LocalName);
			Apply(view, el);
			view.LayoutParameters = MakeLayoutParams(parent, el);
			if (view is ViewGroup g)
				AddChildren(g, el);
			return view;
		}

		void AddChildren(ViewGroup g, XElement el)
		{
			foreach (var c in el.Elements())
			{
				// The requestFocus element is skipped outright here. Android makes the enclosing
				// view request focus.
				if (c.Name.LocalName == "requestFocus") continue;
				var child = Create(c, g);
				g.AddView(child, child.LayoutParameters);
			}
		}

		View NewView(string tag)
		{
			Type t = null;
			if (tag == "view" || tag == "View") t = typeof(View);
			else if (tag.Contains("."))
				t = Android.Host.Platform.AppAssembly?.GetType(tag) ?? typeof(View).Assembly.GetType(tag);
			else
				t = typeof(View).Assembly.GetType("Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag);
			if (t == null)
				throw new InflateException("Binary XML file: Error inflating class " + tag);
			// Only a (Context) constructor is used and no attribute set is passed, so a custom
			// view never sees its own XML attributes. Android calls the (Context, AttributeSet)
			// constructor.
			var ctor = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null);
			if (ctor == null)
				throw new InflateException("Binary XML file: no (Context) constructor for " + tag);
			try { return (View)ctor.Invoke(new object[] { Context }); }
			catch (TargetInvocationException ex) { throw new InflateException("Binary XML file: Error inflating class " + tag, ex.InnerException); }
		}

		static string Attr(XElement el, string name) { return (string)el.Attribute(A + name); }

		void Apply(View v, XElement el)
		{
			string s;
			if ((s = Attr(el, "id")) != null) v.Id = IdRef(s);
			int p = Dim(Attr(el, "padding"), 0);
			v.SetPadding(p, p, p, p);
			if (v is LinearLayout ll)
			{
				if (Attr(el, "orientation") == "vertical") ll.Orientation = Orientation.Vertical;
				if ((s = Attr(el, "gravity")) != null) ll.SetGravity(Gravity(s));
			}
			if (v is TextView tv)
			{
				if ((s = Attr(el, "gravity")) != null) tv.Gravity = Gravity(s);
				if ((s = Attr(el, "textSize")) != null) tv.TextSize = (float)Num(s);
				if ((Attr(el, "inputType") ?? "").Contains("Password")) tv.Password = true;
			}
			if (v is ImageView iv && (s = Attr(el, "src")) != null)
				iv.SetImageResource(ResourceRef(s, "drawable"));
			if (v is AbsListView lv && (s = Attr(el, "choiceMode")) != null)
				lv.ChoiceMode = s == "multipleChoice" ? ChoiceMode.Multiple : s == "singleChoice" ? ChoiceMode.Single : ChoiceMode.None;
		}

		ViewGroup.LayoutParams MakeLayoutParams(ViewGroup parent, XElement el)
		{
			int w = Size(Attr(el, "layout_width")), h = Size(Attr(el, "layout_height"));
			ViewGroup.MarginLayoutParams lp;
			string s;
			if (parent is LinearLayout)
			{
				var l = new LinearLayout.LayoutParams(w, h);
				if ((s = Attr(el, "layout_weight")) != null) l.Weight = float.Parse(s, CultureInfo.InvariantCulture);
				if ((s = Attr(el, "layout_gravity")) != null) l.Gravity = Gravity(s);
				lp = l;
			}
			else if (parent is FrameLayout || parent == null)
			{
				var f = new FrameLayout.LayoutParams(w, h);
				if ((s = Attr(el, "layout_gravity")) != null) f.Gravity = Gravity(s);
				lp = f;
			}
			else
				lp = new ViewGroup.MarginLayoutParams(w, h);
			lp.SetMargins(Dim(Attr(el, "layout_marginLeft"), 0), Dim(Attr(el, "layout_marginTop"), 0), 0, 0);
			return lp;
		}

		static int Size(string s)
		{
			if (s == null || s == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
			if (s == "match_parent") return ViewGroup.LayoutParams.MatchParent;
			return Dim(s, 0);
		}

		static double Num(string s)
		{
			int i = 0;
			while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.' || s[i] == '-')) i++;
			return double.Parse(s.Substring(0, i), CultureInfo.InvariantCulture);
		}

		/// <summary>A dimension ("12dp", "14sp", "3px") in pixels.</summary>
		internal static int Dim(string s, int fallback)
		{
			if (string.IsNullOrEmpty(s)) return fallback;
			double n = Num(s);
			// Here sp is scaled by the plain density, not the font-scaled density, and pt, in and
			// mm are not converted at all, so "10pt" gives 10 pixels.
			if (s.EndsWith("dp") || s.EndsWith("dip") || s.EndsWith("sp")) n *= Density;
			return (int)Math.Round(n);
		}

		internal static float Density
		{
			get { return Android.Host.Platform.Density; }
		}

		internal static GravityFlags Gravity(string s)
		{
			GravityFlags g = 0;
			foreach (var part in s.Split('|'))
				switch (part.Trim())
				{
					// Names that are not listed, such as left, start or fill, add nothing to the
					// result.
					case "center": g |= GravityFlags.Center; break;
					case "center_horizontal": g |= GravityFlags.CenterHorizontal; break;
					case "center_vertical": g |= GravityFlags.CenterVertical; break;
					case "right": g |= GravityFlags.Right; break;
					case "top": g |= GravityFlags.Top; break;
					case "bottom": g |= GravityFlags.Bottom; break;
				}
			return g;
		}

		/// <summary>"@+id/name", "@id/name" or "@android:id/name" as an id.</summary>
		internal static int IdRef(string s) { return ResourceRef(s, "id"); }

		internal static int ResourceRef(string s, string kind)
		{
			s = s.TrimStart('@', '+');
			bool platform = s.StartsWith("android:");
			if (platform) s = s.Substring(8);
			int slash = s.IndexOf('/');
			if (slash >= 0) { kind = s.Substring(0, slash); s = s.Substring(slash + 1); }
			if (platform)
			{
				var k = typeof(Android.Resource).GetNestedTypes().FirstOrDefault(t => t.Name.Equals(kind, StringComparison.OrdinalIgnoreCase));
				var f = k?.GetFields().FirstOrDefault(x => x.Name.Equals(s.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
				return f == null ? 0 : (int)f.GetRawConstantValue();
			}
			return Android.Host.ResourceIds.IdOf(kind, s);
		}
	}

	public partial class InflateException : Exception
	{
		public InflateException(string message) : base(message) { }
		public InflateException(string message, Exception inner) : base(message, inner) { }
	}
}

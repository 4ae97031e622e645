/*
 * A WPF toggle button that runs a WinForms UITypeEditor for a designer PropertyValue. Assigning
 * PropertyValue subscribes to its change notifications and looks up the editor through a property
 * descriptor on an adjusted copy of the edited instance. That lookup also sets the button glyph,
 * enabled state, paint image and CanConvertFromString, and fills StringValue. StringValue also
 * works in the other direction: writing it updates PropertyValue, and the _stringValueChanging
 * flag keeps values read from PropertyValue from being written back. Checking the button builds
 * the editing context and service providers, then queues EditValue on the dispatcher, which runs
 * the editor and stores the result in the model property or PropertyValue.Value.
 */
using BriviNex.BaseLib.Presentation.Design.Extensions;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
  #region Designer support
  // Hides the button from the designer toolbox.
  [Microsoft.Windows.Design.ToolboxBrowsableAttribute(false)]
  #endregion
  internal class UITypeEditorButton : System.Windows.Controls.Primitives.ToggleButton
  {
    #region Dependency properties

    /// <summary>
    /// Changes to this property go through PropertyValuePropertyChangedCallback to
    /// PropertyValueChanged, which moves the PropertyChanged subscription from the old value to the
    /// new one.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public static readonly System.Windows.DependencyProperty PropertyValueProperty =
        System.Windows.DependencyProperty.Register(
            "PropertyValue",
            typeof(Microsoft.Windows.Design.PropertyEditing.PropertyValue),
            typeof(UITypeEditorButton),
            new System.Windows.FrameworkPropertyMetadata(default, PropertyValuePropertyChangedCallback));

    [JetBrains.Annotations.CanBeNull]
    public Microsoft.Windows.Design.PropertyEditing.PropertyValue PropertyValue
    {
      get { return this.GetValue(PropertyValueProperty) as Microsoft.Windows.Design.PropertyEditing.PropertyValue; }
      set { this.SetValue(PropertyValueProperty, value); }
    }

    /// <remarks>
    /// Any signatures of event handlers sought by the XAML parser via reflection need to have
    /// their parameters with at least the same restrictions (nullable attributes) as the
    /// event they attempt to subscribe to has.
    /// </remarks>
    private static void PropertyValuePropertyChangedCallback(
        [JetBrains.Annotations.NotNull] System.Windows.DependencyObject dependencyObject,
        System.Windows.DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      // Exceptions are caught and passed to Debug.Fail, which only reports in debug builds, so no
      // exception escapes the property system callback.
      try
      {
        var targetObject = dependencyObject as UITypeEditorButton;
        if (targetObject == null)
          return;

        targetObject.PropertyValueChanged(
            dependencyPropertyChangedEventArgs.NewValue as Microsoft.Windows.Design.PropertyEditing.PropertyValue,
            dependencyPropertyChangedEventArgs.OldValue as Microsoft.Windows.Design.PropertyEditing.PropertyValue);
      }
      catch (System.Exception exception)
      {
        System.Diagnostics.Debug.Fail(exception.ToString());
      }
    }

    /// <summary>
    /// Two-way text of the edited property: user edits flow into PropertyValue.StringValue, and
    /// SetStringValueFrom writes the current text here.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public static readonly System.Windows.DependencyProperty StringValueProperty =
        System.Windows.DependencyProperty.Register(
            "StringValue",
            typeof(string),
            typeof(UITypeEditorButton),
            new System.Windows.FrameworkPropertyMetadata(default, StringValuePropertyChangedCallback));

    [JetBrains.Annotations.CanBeNull]
    public string StringValue
    {
      get { return this.GetValue(StringValueProperty) as string; }
      set { this.SetValue(StringValueProperty, value); }
    }

    private static void StringValuePropertyChangedCallback(
        [JetBrains.Annotations.NotNull] System.Windows.DependencyObject dependencyObject,
        System.Windows.DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
    {
      try
      {
        var targetObject = dependencyObject as UITypeEditorButton;
        if (targetObject == null)
          return;

        // Set while SetStringValueFrom assigns StringValue, so text read from PropertyValue is not
        // written straight back to it.
        if (targetObject._stringValueChanging)
          return;

        if (targetObject.PropertyValue != null)
        {
          // A new value that is not a string is written as null.
          targetObject.PropertyValue.StringValue = dependencyPropertyChangedEventArgs.NewValue as string;
          Utilities.WpfDesignUtilities.RefreshWholeInstance(targetObject.PropertyValue);
        }
      }
      catch (System.Exception exception)
      {
        System.Diagnostics.Debug.Fail(exception.ToString());
      }
    }

    /// <summary>
    /// Element whose on-screen bounds become the value rectangle handed to UITypeEditorService when
    /// the button is checked; it has no change callback.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public static readonly System.Windows.DependencyProperty RelatedElementProperty =
        System.Windows.DependencyProperty.Register(
            "RelatedElement",
            typeof(System.Windows.FrameworkElement),
            typeof(UITypeEditorButton),
            new System.Windows.FrameworkPropertyMetadata(default(System.Windows.PropertyChangedCallback)));

    [JetBrains.Annotations.CanBeNull]
    public System.Windows.FrameworkElement RelatedElement
    {
      get { return (System.Windows.FrameworkElement)this.GetValue(RelatedElementProperty); }
      set { this.SetValue(RelatedElementProperty, value); }
    }

    /// <summary>
    /// Image drawn by the current editor, set only through SetValue in
    /// OnUITypeEditorOrValueChanged, so the CLR property has no setter.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public static readonly System.Windows.DependencyProperty PaintValueProperty =
        System.Windows.DependencyProperty.Register(
            "PaintValue",
            typeof(object),
            typeof(UITypeEditorButton),
            new System.Windows.FrameworkPropertyMetadata(null));

    [JetBrains.Annotations.CanBeNull]
    public object PaintValue
    {
      get { return this.GetValue(PaintValueProperty); }
    }

    [JetBrains.Annotations.NotNull]
    public static readonly System.Windows.DependencyProperty CanConvertFromStringProperty =
        System.Windows.DependencyProperty.Register(
            "CanConvertFromString",
            typeof(bool),
            typeof(UITypeEditorButton),
            new System.Windows.FrameworkPropertyMetadata(false));

    public bool CanConvertFromString
    {
      get
      {
        // The stored boxed value is read with a nullable cast, so anything that is not a bool
        // reads as false.
        var nullableBoolean = this.GetValue(CanConvertFromStringProperty) as bool?;
        if (nullableBoolean == null)
          return false;
        return nullableBoolean.GetValueOrDefault();
      }
    }
    #endregion


    public UITypeEditorButton()
    {
      // The Checked event starts an edit session, see UITypeEditorButton_Checked.
      this.Checked += this.UITypeEditorButton_Checked;
    }

    /// <summary>
    /// Returns null when there is no editor or the editor cannot paint values. The painted value is
    /// read through the context's descriptor on its instance. When the context has no instance, no
    /// descriptor or the descriptor returns null, alternativeValue is painted instead.
    /// </summary>
    [JetBrains.Annotations.CanBeNull]
    public static System.Windows.Controls.Image CreateImage(
        [JetBrains.Annotations.CanBeNull] System.Drawing.Design.UITypeEditor uiTypeEditor,
        [JetBrains.Annotations.CanBeNull] System.ComponentModel.ITypeDescriptorContext context,
        [JetBrains.Annotations.CanBeNull] object alternativeValue)
    {
      if (uiTypeEditor == null)
        return null;

      // Paint value supported?
      if (!uiTypeEditor.GetPaintValueSupported(context))
        return null;

      // Prepare instance value, and corresponding PropertyDescriptor.
      object value = (context?.Instance == null ? null : context.PropertyDescriptor?.GetValue(context.Instance))
          ?? alternativeValue;

      // Create the image in a bitmap.
      var result = new System.Windows.Controls.Image();
      // The editor paints into the whole 20 by 13 pixel bitmap, and the rectangle passed to
      // PaintValue matches that size.
      using (var bitmap = new System.Drawing.Bitmap(20, 13))
      {
        using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
          uiTypeEditor.PaintValue(value, graphics, new System.Drawing.Rectangle(0, 0, 20, 13));

        // GetHbitmap allocates a GDI handle. The BitmapSource is built and frozen before the
        // handle is released with DeleteObject, so each call frees its own handle, also when
        // building the source throws.
        System.IntPtr hBitmap = bitmap.GetHbitmap();
        try
        {
          var bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
              hBitmap, System.IntPtr.Zero, System.Windows.Int32Rect.Empty,
              System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
          // A frozen BitmapSource keeps its pixels without the GDI handle, which is deleted in the
          // finally block right after.
          bitmapSource.Freeze();
          result.Source = bitmapSource;
        }
        finally
        {
          Utilities.NativeMethods.DeleteObject(hBitmap);
        }
      }
      return result;
    }

    [JetBrains.Annotations.UsedImplicitly]
    private static void ClassInvariant()
    {
    }

    /// <summary>
    /// The old value is unhooked only if the flag shows a subscription was made. The editor is then
    /// refreshed with valueChanged true, so the paint image is always recomputed for the new value
    /// before StringValue is filled from it.
    /// </summary>
    private void PropertyValueChanged(
        [JetBrains.Annotations.CanBeNull] Microsoft.Windows.Design.PropertyEditing.PropertyValue newPropertyValue,
        [JetBrains.Annotations.CanBeNull] Microsoft.Windows.Design.PropertyEditing.PropertyValue oldPropertyValue)
    {
      if (oldPropertyValue != null)
      {
        if (this._propertyValuePropertyChangedHooked)
        {
          oldPropertyValue.PropertyChanged -= this.PropertyValue_PropertyChanged;
          this._propertyValuePropertyChangedHooked = false;
        }
      }

      if (newPropertyValue != null)
      {
        // Subscribes before the refresh below, so later changes to the new value reach
        // PropertyValue_PropertyChanged.
        newPropertyValue.PropertyChanged += this.PropertyValue_PropertyChanged;
        this._propertyValuePropertyChangedHooked = true;
      }

      this.RefreshUITypeEditor(newPropertyValue, true);
      if (newPropertyValue != null)
        this.SetStringValueFrom(newPropertyValue);
    }

    /// <summary>
    /// Resolves the text in order: PropertyValue.StringValue. If that is empty and the property is
    /// at its default, it tries the descriptor converter's string for the instance's current value,
    /// then the model property's current value via ToString. Example: an empty StringValue on a
    /// default-valued property whose converter yields "10" sets StringValue to "10". A non-default
    /// property with empty text keeps that empty text.
    /// </summary>
    private void SetStringValueFrom([JetBrains.Annotations.NotNull] Microsoft.Windows.Design.PropertyEditing.PropertyValue propertyValue)
    {
      this._stringValueChanging = true;
      try
      {
        string stringValue = propertyValue.StringValue;
        if (string.IsNullOrEmpty(stringValue))
        {
          if (propertyValue.IsDefaultValue)
          {
            // See if we can find a value not prefixed by the control name, and provide the value for it.
            object instance = Utilities.WpfDesignUtilities.FindInstance(propertyValue);
            var propertyDescriptor = Utilities.WpfDesignUtilities.RetrievePropertyDescriptor(propertyValue, instance);
            bool converted = false;
            if (propertyDescriptor != null)
            {
              var typeConverter = propertyDescriptor.Converter;
              var conversionContext = new EditorTypeDescriptorContext(propertyDescriptor, instance);
              // With no instance, null is passed to the converter as the value.
              var value = instance == null ? null : propertyDescriptor.GetValue(instance);
              var stringValueCandidate = typeConverter?.ConvertToString(conversionContext, value);
              if (stringValueCandidate != null)
              {
                stringValue = stringValueCandidate;
                converted = true;
              }
            }
            // Used when no descriptor was found or its converter returned null.
            if (!converted)
            {
              var value = propertyValue.GetModelProperty()?.Value?.GetCurrentValue();
              if (value != null)
                stringValue = value.ToString();
            }
          }
        }

        this.StringValue = stringValue;
      }
      finally
      {
        // Reset in finally so a failing conversion cannot leave later StringValue edits ignored.
        this._stringValueChanging = false;
      }
    }

    /// <summary>
    /// Returns true only when a different editor was found. In that case the edit style, glyph and
    /// paint image are all updated. When the editor is unchanged, the paint image is recomputed
    /// only if valueChanged is true. CanConvertFromString is re-evaluated on every call.
    /// </summary>
    private bool RefreshUITypeEditor([JetBrains.Annotations.CanBeNull] Microsoft.Windows.Design.PropertyEditing.PropertyValue propertyValue, bool valueChanged)
    {
      var newUITypeEditor = RetrieveUITypeEditor(propertyValue, out var newContext);
      this.RefreshCanConvertFromString(newContext);
      // The static object.Equals also handles null on either side, so losing or gaining an editor
      // counts as a change.
      if (!Equals(newUITypeEditor, this._uiTypeEditor))
      {
        this._uiTypeEditor = newUITypeEditor;
        this.OnUITypeEditorChanged(newContext);
        this.OnUITypeEditorOrValueChanged(newContext);
        return true;
      }
      if (valueChanged)
        this.OnUITypeEditorOrValueChanged(newContext);
      return false;
    }

    private void RefreshCanConvertFromString([JetBrains.Annotations.CanBeNull] System.ComponentModel.ITypeDescriptorContext context)
    {
      bool canConvertFromString = false;
      var typeConverter = context?.PropertyDescriptor?.Converter;
      if (typeConverter != null)
        canConvertFromString = typeConverter.CanConvertFrom(context, typeof(string));
      // Writes the dependency property only when the result differs from the stored value.
      if (this.CanConvertFromString != canConvertFromString)
        this.SetValue(CanConvertFromStringProperty, canConvertFromString);
    }

    private void OnUITypeEditorChanged([JetBrains.Annotations.CanBeNull] System.ComponentModel.ITypeDescriptorContext context)
    {
      // Without an editor the style is None, and EditValue later reads this field to decide
      // whether to uncheck the button before a modal editor runs.
      this._lastEditStyle = this._uiTypeEditor?.GetEditStyle(context) ?? System.Drawing.Design.UITypeEditorEditStyle.None;

      // Only DropDown and Modal editors get a glyph and an enabled button; every other style,
      // including no editor, leaves the button empty and disabled.
      switch (this._lastEditStyle)
      {
      case System.Drawing.Design.UITypeEditorEditStyle.DropDown:
        this.Content = "▼";
        this.IsEnabled = true;
        break;
      case System.Drawing.Design.UITypeEditorEditStyle.Modal:
        this.Content = "…";
        this.IsEnabled = true;
        break;
      default:
        this.Content = null;
        this.IsEnabled = false;
        break;
      }
    }

    private void OnUITypeEditorOrValueChanged([JetBrains.Annotations.CanBeNull] System.ComponentModel.ITypeDescriptorContext context)
    {
      var uiTypeEditor = this._uiTypeEditor;
      // Paint value supported?
      if (uiTypeEditor != null && uiTypeEditor.GetPaintValueSupported(context))
      {
        // PropertyValue.Value serves as the value to paint when the context cannot supply one.
        var paintValue = CreateImage(uiTypeEditor, context, this.PropertyValue?.Value);
        this.SetValue(PaintValueProperty, paintValue);
      }
      else
      {
        // Clear any paint image
        this.SetValue(PaintValueProperty, null);
      }
    }

    /// <summary>
    /// EditValue sets this to false before running the editor. If it is true once the editor
    /// returns and an InstanceCreationEditor exists, the edited result is replaced by a newly
    /// created instance.
    /// </summary>
    internal bool CreateNewInstance { get; set; }

    /// <summary>
    /// Works on a copy from GetClonedInstance without the advanced adjustment. The out context is
    /// always created, even when no descriptor is found. The result is null when there is no
    /// descriptor or it declares no UITypeEditor.
    /// </summary>
    [JetBrains.Annotations.CanBeNull]
    private static System.Drawing.Design.UITypeEditor RetrieveUITypeEditor(
        [JetBrains.Annotations.CanBeNull] Microsoft.Windows.Design.PropertyEditing.PropertyValue propertyValue,
        [JetBrains.Annotations.CanBeNull] out System.ComponentModel.ITypeDescriptorContext context)
    {
      // Retrieve the reference object
      object instance = GetClonedInstance(propertyValue, false);

      // Retrieve the property descriptor (original or a dummy one if not found)
      var propertyDescriptor = Utilities.WpfDesignUtilities.RetrievePropertyDescriptor(
          propertyValue, instance);

      // Prepare context
      context = new EditorTypeDescriptorContext(propertyDescriptor, instance);

      // Retrieve the UITypeEditor
      return propertyDescriptor?.GetEditor(typeof(System.Drawing.Design.UITypeEditor)) as System.Drawing.Design.UITypeEditor;
    }

    /// <summary>
    /// The descriptor's own InstanceCreationEditor comes first. Only when it has none and the
    /// editor uses the DropDown style is one looked up from the editor object's type metadata.
    /// </summary>
    [JetBrains.Annotations.CanBeNull]
    private static System.ComponentModel.InstanceCreationEditor RetrieveInstanceCreationEditor(
        [JetBrains.Annotations.CanBeNull] System.ComponentModel.PropertyDescriptor propertyDescriptor,
        [JetBrains.Annotations.CanBeNull] System.Drawing.Design.UITypeEditor uiTypeEditor)
    {
      var result = propertyDescriptor?.GetEditor(typeof(System.ComponentModel.InstanceCreationEditor)) as System.ComponentModel.InstanceCreationEditor;
      if (result == null)
      {
        // If we have an appropriate UITypeEditor, see if it also provides an InstanceCreationEditor.
        if (uiTypeEditor != null)
        {
          if (uiTypeEditor.GetEditStyle() == System.Drawing.Design.UITypeEditorEditStyle.DropDown)
            result = System.ComponentModel.TypeDescriptor.GetEditor(uiTypeEditor, typeof(System.ComponentModel.InstanceCreationEditor)) as System.ComponentModel.InstanceCreationEditor;
        }
      }

      return result;
    }

    private void PropertyValue_PropertyChanged(
        [JetBrains.Annotations.NotNull] object sender,
        [JetBrains.Annotations.NotNull] System.ComponentModel.PropertyChangedEventArgs e)
    {
      try
      {
        var propertyValue = sender as Microsoft.Windows.Design.PropertyEditing.PropertyValue;

        /* Workaround for PropertyValue issue:
         * currently missing change notification e.g. when property is set to its default value.
         * Try to cause refresh in such a case. */
        if (string.Equals(e.PropertyName, nameof(Microsoft.Windows.Design.PropertyEditing.PropertyValue.Value)) && propertyValue != null &&
            propertyValue.IsDefaultValue)
        {
          // The refresh below runs only when PropertyValue claims the default value while the
          // descriptor still reports a value to serialize on the live instance, that is, when the
          // two disagree.
          object instance = Utilities.WpfDesignUtilities.FindInstance(propertyValue);
          var propertyDescriptor = Utilities.WpfDesignUtilities.RetrievePropertyDescriptor(propertyValue, instance);
          if (propertyDescriptor != null && instance != null &&
              propertyDescriptor.WpfDesignerShouldSerializeValue(instance))
          {
            // Looks like we are in trouble. 
            // Causing design context item to become dirty may help.
            Utilities.WpfDesignUtilities.RefreshWholeInstance(propertyValue);
          }
        }

        // Only a change of Value counts as a value change. Other notifications re-check the editor
        // but repaint only if the editor itself changed.
        this.RefreshUITypeEditor(propertyValue, string.Equals(e.PropertyName, nameof(Microsoft.Windows.Design.PropertyEditing.PropertyValue.Value)));

        // Keeps the button's StringValue in step when the designer changes the property's text.
        if (string.Equals(e.PropertyName, nameof(Microsoft.Windows.Design.PropertyEditing.PropertyValue.StringValue)) && propertyValue != null)
          this.SetStringValueFrom(propertyValue);
      }
      catch (System.Exception exception)
      {
        System.Diagnostics.Debug.Fail(exception.ToString());
      }
    }

    /// <summary>
    /// Returns the instance to edit, or null when none is found. With advancedAdjustment, a root
    /// instance and an instance that asks for it, a copy comes from
    /// ComponentModelDesignInstances.PrepareForClone. Otherwise an ICloneable instance is cloned,
    /// keeping the original when Clone returns null. The result is then passed to AdjustObject with
    /// the before-edit mask. Instances that are not ICloneable reach AdjustObject as they are, not
    /// as a copy.
    /// </summary>
    [JetBrains.Annotations.CanBeNull]
    private static object GetClonedInstance(
      [JetBrains.Annotations.CanBeNull] Microsoft.Windows.Design.PropertyEditing.PropertyValue propertyValue,
      bool advancedAdjustment)
    {
      object instance = Utilities.WpfDesignUtilities.FindInstance(propertyValue);
      if (instance != null)
      {
        // Any missing link in this chain leaves the root null, and then rootInstance is null and
        // the advanced path is skipped.
        var rootItem = propertyValue?.ParentProperty?.Context?.Services?.GetService<Microsoft.Windows.Design.Services.ModelService>()?.Root;
        object rootInstance = rootItem?.GetCurrentValue();

        bool clonedByDesignInstances = false;
        if (advancedAdjustment && rootInstance != null)
        {
          if (PresentationAdjustmentUtilities.IsRequestedCloningByDesignInstances(instance))
          {
            object cloned = ComponentModelDesignInstances.Current.PrepareForClone(rootItem, instance);
            if (cloned != null)
            {
              clonedByDesignInstances = true;
              instance = cloned;
            }
          }
        }
        if (!clonedByDesignInstances)
        {
          if (instance is System.ICloneable cloneable)
          {
            object cloned = cloneable.Clone();
            if (cloned != null)
              instance = cloned;
          }

          Microsoft.Windows.Design.Model.ModelItem extendingItem = null;
          // TargetElement is null without an extendee. An extendee that already is a
          // NamedReference is used as is. Any other extendee is wrapped under the extending item's
          // name, or "[Target]" when that name is null.
          var extendee = propertyValue?.GetExtendee(out _, out _, out extendingItem);
          var presentationContextProvider = new BriviNex.BaseLib.Presentation.ComponentModel.Internal.PresentationContextProvider()
          {
            PresentationContext = new BriviNex.BaseLib.Presentation.ComponentModel.Internal.PresentationContext()
            {
              IsValid = true,
              RootObjectProvider = new RootObjectProvider(rootInstance),
              TargetElement = extendee == null
                  ? null
                  : extendee as BriviNex.BaseLib.Presentation.ComponentModel.Internal.NamedReference
                    ?? new BriviNex.BaseLib.Presentation.ComponentModel.Internal.NamedReference(extendingItem?.Name ?? "[Target]", extendee),
            },
          };
          PresentationAdjustmentUtilities.AdjustObject(instance,
              PropertyBehaviors.BeforeEditInWinFormsMask, presentationContextProvider.PresentationContext, null);
        }
      }
      return instance;
    }

    /// <summary>
    /// Clears ComponentModelDesignInstances state before cloning with the advanced adjustment. It
    /// then gathers descriptor, value, context, screen bounds, creation editor and service
    /// providers, and queues EditValue on the dispatcher. Nothing is queued when no instance is
    /// found.
    /// </summary>
    private void UITypeEditorButton_Checked(
      [JetBrains.Annotations.NotNull] object sender,
      [JetBrains.Annotations.NotNull] System.Windows.RoutedEventArgs e)
    {
      try
      {
        ComponentModelDesignInstances.Current.Reset();

        var instance = GetClonedInstance(this.PropertyValue, true);
        if (instance != null)
        {

          // Retrieve the property descriptor (original or a dummy one if not found)
          var propertyDescriptor = Utilities.WpfDesignUtilities.RetrievePropertyDescriptor(
              this.PropertyValue, instance);

          // Get the value (if propertyDescriptor is null, we are certain that model property will be non-null)
          object value = propertyDescriptor?.GetValue(instance) ?? this.PropertyValue?.Value;

          // Prepare context
          var context = new EditorTypeDescriptorContext(propertyDescriptor, instance);

          // Determine the bounds
          var relatedElement = this.RelatedElement;
          // Stays empty when no related element is set.
          var valueRectangle = System.Drawing.Rectangle.Empty;
          if (relatedElement != null)
          {
            // Get the underlying related element bounds
            var location = relatedElement.PointToScreen(new System.Windows.Point(0, 0));
            // Convert.ToInt32 rounds halves to even. Example: a location of (100.6, 50.4) and a
            // size of 120.5 by 22 give a rectangle of (101, 50, 120, 22).
            valueRectangle = new System.Drawing.Rectangle(
                System.Convert.ToInt32(location.X), System.Convert.ToInt32(location.Y),
                System.Convert.ToInt32(relatedElement.ActualWidth), System.Convert.ToInt32(relatedElement.ActualHeight));
          }

          // Retrieve InstanceCreationEditor
          var instanceCreationEditor = RetrieveInstanceCreationEditor(propertyDescriptor, this._uiTypeEditor);

          // Create the service (to be provided through IServiceProvider by the context)
          var uiTypeEditorService = new UITypeEditorService(this, this._uiTypeEditor?.IsDropDownResizable ?? true, valueRectangle, instanceCreationEditor?.Text);

          // Create the propertyGridEntryServiceProvider and assign the service to the editor host.
          var instanceServiceProvider = new GridEntryServiceProvider(uiTypeEditorService, null, instance);
          // The value-level provider gets the instance-level provider as its second argument, and
          // only the value-level provider is handed to the editor.
          var propertyGridStyleServiceProvider = new GridEntryServiceProvider(uiTypeEditorService, instanceServiceProvider, value);

          if (this._uiTypeEditor != null)
          {
            // By using the dispatcher, we give the property editor chance to shut down, if necessary.
            this.Dispatcher?.BeginInvoke(
              new System.Action(() => this.EditValue(
                new UITypeEditValueParameters(this._uiTypeEditor, instanceCreationEditor, 
                  context, propertyGridStyleServiceProvider, value))));
          }
        }
      }
      catch (System.Exception exception)
      {
        System.Diagnostics.Debug.Fail(exception.ToString());
      }
    }

    /// <summary>
    /// The parameters arrive as an object through the queued action; anything that is not
    /// UITypeEditValueParameters is ignored.
    /// </summary>
    private void EditValue([JetBrains.Annotations.NotNull] object parameters)
    {
      try
      {
        var uiTypeEditValueParameters = parameters as UITypeEditValueParameters;
        if (uiTypeEditValueParameters == null)
          return;

        // Get the value we are supposed to edit.
        var value = uiTypeEditValueParameters.Value;

        // Assume we will not be creating a new instance for the modified value
        this.CreateNewInstance = false;

        // If the editor style type is modal, reset its IsChecked before running the editor
        if (this._lastEditStyle == System.Drawing.Design.UITypeEditorEditStyle.Modal)
          this.IsChecked = false;

        // Run the modal (or dropdown) property editor.
        var newValue = uiTypeEditValueParameters.UITypeEditor.EditValue(uiTypeEditValueParameters.Context, uiTypeEditValueParameters.Provider, value);

        // If still checked, reset its IsChecked to signal the editor's deactivation
        if (this.IsChecked ?? false)
          this.IsChecked = false;

        // If a new instance is requested, create it
        if (this.CreateNewInstance && uiTypeEditValueParameters.InstanceCreationEditor != null)
        {
          // Without a property type, the editor's own result is kept.
          var type = uiTypeEditValueParameters.Context?.PropertyDescriptor?.PropertyType;
          if (type != null)
            newValue = uiTypeEditValueParameters.InstanceCreationEditor.CreateInstance(uiTypeEditValueParameters.Context, type);
        }

        // Store the value back to property model.
        var modelProperty = this.PropertyValue?.GetModelProperty();
        // A model property is saved through ComponentModelDesignUtilities.SaveValue. Without one,
        // the value goes directly into PropertyValue.Value. Both paths then refresh the whole
        // designer instance.
        if (modelProperty != null)
        {
          var modelService = this.PropertyValue?.ParentProperty?.Context?.Services?.GetService<Microsoft.Windows.Design.Services.ModelService>();
          var modelRoot = modelService?.Root;
          // Null when no ModelService is available, and then RootObjectProvider wraps null.
          object instance = modelRoot?.GetCurrentValue();
          var presentationContext = new BriviNex.BaseLib.Presentation.ComponentModel.Internal.PresentationContext()
          {
            IsValid = true,
            RootObjectProvider = new RootObjectProvider(instance),
          };
          ComponentModelDesignUtilities.SaveValue(modelProperty, newValue, null, presentationContext);

          //// Refresh the whole designer context, so that the WinForms control will be updated immediately.
          Utilities.WpfDesignUtilities.RefreshWholeInstance(this.PropertyValue);

        }
        else // design time property
        {
          if (this.PropertyValue != null)
          {
            this.PropertyValue.Value = newValue;

            //// Refresh the whole designer context, so that the WinForms control will be updated immediately.
            Utilities.WpfDesignUtilities.RefreshWholeInstance(this.PropertyValue);
          }
        }
      }
      catch (System.Exception exception)
      {
        System.Diagnostics.Debug.Fail(exception.ToString());
      }
    }

    /// <summary>
    /// True while PropertyValue_PropertyChanged is subscribed to the current PropertyValue.
    /// </summary>
    private bool _propertyValuePropertyChangedHooked;
    [JetBrains.Annotations.CanBeNull]
    private System.Drawing.Design.UITypeEditor _uiTypeEditor;
    /// <summary>
    /// Edit style recorded by OnUITypeEditorChanged for the current editor.
    /// </summary>
    private System.Drawing.Design.UITypeEditorEditStyle _lastEditStyle;
    /// <summary>
    /// Guard that makes StringValuePropertyChangedCallback skip its write-back.
    /// </summary>
    private bool _stringValueChanging;
  }
}

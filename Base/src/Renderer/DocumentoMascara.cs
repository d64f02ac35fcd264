/*
 * An entry that reformats its own text while the user types. The constructor wires the TextChanged
 * handler, which calls Format only when the text grows, and Format picks the mask helper that
 * matches the DocumentType code.
 */
using Base.Helpers;
using Xamarin.Forms;

namespace Base.Renderer
{
    public class DocumentoMascara : Entry
    {
        MascaraCampoHelper _mascaras = new MascaraCampoHelper();
        public DocumentoMascara()
        {
            TextChanged += DocumentFormatterBehavior_TextChanged;
        }

        public static readonly BindableProperty DocumentTypeProperty = BindableProperty.Create(
            propertyName: nameof(DocumentType),
            returnType: typeof(string),
            declaringType: typeof(DocumentoMascara),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        public string DocumentType
        {
            get => (string)GetValue(DocumentTypeProperty);
            set => SetValue(DocumentTypeProperty, value);
        }

        private void DocumentFormatterBehavior_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Deleting characters, or the first change from a null text, leaves the text as typed.
            if (e.OldTextValue != null && e.NewTextValue?.Length > e.OldTextValue.Length)
            {
                var entry = (Entry)sender;
                // Assigning Text raises TextChanged again, so the handler formats once more only
                // when the masked text is longer than the typed one.
                entry.Text = Format(entry);
            }
        }

        private string Format(Entry entry)
        {
            var text = entry.Text;
            if (DocumentType == "J")
                return _mascaras.FormatCNPJ(text);
            if (DocumentType == "F")
                return _mascaras.FormatCPF(text);
            if (DocumentType == "T")
                return _mascaras.FormatarCelular(text);

            // Any other code, including the empty default, falls through to FormatarCPFCNPJ.
            return _mascaras.FormatarCPFCNPJ(text);
        }
    }
}

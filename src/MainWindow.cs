/*
 * Defines the main window as data. A static method builds one app definition holding branding,
 * accent colour, data file name and a list of modules, each with its own list of typed fields, and
 * the window passes it to its base class constructor. Two small factories, Module and Field, fill
 * in the repeated defaults. The one module with no fields gets a view builder instead, which draws
 * a live-price screen: a header, a row of two buttons, and an embedded web browser whose script
 * error dialogs are silenced after each navigation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using SafirAppFramework;

namespace SafirKuyum
{
    public class MainWindow : DetailedSafirWindow
    {
        /// <summary>
        /// The definition comes from a static method because it must exist before the base
        /// constructor runs, when no instance members can be used yet.
        /// </summary>
        public MainWindow() : base(BuildDefinition()) { }

        private static SafirAppDefinition BuildDefinition()
        {
            // Field types used here are text, select, money and date, and only select fields pass
            // options, kept in the order given. The live-price module passes an empty field list
            // plus a view builder, so its content is drawn by code rather than generated from
            // fields.
            return new SafirAppDefinition
            {
                AppName = "SafirKuyum",
                AppVersion = "2.6.0",
                Brand = "SAFIR KUYUM",
                Title = "Kuyum ve Değerli Maden Merkezi",
                Subtitle = "Ürün, gram, müşteri, satış, kasa ve rapor yönetimi",
                AccentColor = "#F59E0B",
                DataFileName = "safirkuyum.json",
                Modules = new List<SafirModuleDefinition>
                {
                    Module("products", "Ürünler", "Ürün", "Vitrin ürünleri, pırlanta, bilezik, yüzük ve gramaj/ayar detayları.", new List<SafirFieldDefinition>
                    {
                        Field("StokKodu", "Barkod / Stok Kodu", "text", true),
                        Field("UrunAdi", "Ürün Adı / Modeli", "text", true),
                        Field("Grup", "Ürün Grubu", "select", true, "Bilezik", "Yüzük", "Kolye", "Küpe", "Set", "Saat", "Çeyrek/Tam Altın", "Külçe"),
                        Field("Ayar", "Ayar", "select", true, "8 Ayar", "14 Ayar", "18 Ayar", "22 Ayar", "24 Ayar (Has)", "Yok"),
                        Field("Gramaj", "Ağırlık (Gram)", "text", true),
                        Field("Iscilik", "İşçilik Bedeli", "money"),
                        Field("SatisFiyati", "Etiket / Satış Fiyatı", "money", true),
                        Field("Durum", "Stok Durumu", "select", false, "Vitrinde", "Kasada", "Satıldı", "Tamirde")
                    }),
                    Module("prices", "Kur / Gram Fiyatı", "Fiyat", "Anlık altın kurları, has, 22 ayar ve hurda gram fiyatları yönetilir.", new List<SafirFieldDefinition>
                    {
                        Field("AyarTuru", "Ayar / Döviz Türü", "select", true, "24 Ayar Has", "22 Ayar", "18 Ayar", "14 Ayar", "Çeyrek Altın", "Yarım Altın", "USD", "EUR"),
                        Field("Tarih", "Güncelleme Tarihi", "date", true),
                        Field("Alis", "Gram Alış Fiyatı", "money", true),
                        Field("Satis", "Gram Satış Fiyatı", "money", true),
                        Field("HurdaFiyati", "Hurda (Bozdurma) Fiyatı", "money"),
                        Field("Aciklama", "Not / Ekran Bildirimi", "text")
                    }),
                    Module("harem_altin", "Harem Altın", "Canlı Fiyat", "Harem Altın canlı altın ve döviz fiyat takip ekranı.", new List<SafirFieldDefinition>() , BuildHaremAltinView),
                    Module("customers", "Müşteriler / Cariler", "Müşteri", "Toptancı, perakende müşteri, iletişim ve özel gün bilgileri tutulur.", new List<SafirFieldDefinition>
                    {
                        Field("AdSoyad", "Müşteri / Firma Adı", "text", true),
                        Field("MusteriTipi", "Müşteri Tipi", "select", true, "Perakende", "Toptancı (Atölye)", "Tedarikçi"),
                        Field("Telefon", "Telefon", "text", true),
                        Field("TcVkn", "T.C. / Vergi No", "text"),
                        Field("BakiyeTL", "Bakiye (TL)", "money"),
                        Field("BakiyeHas", "Bakiye (Has Altın)", "text"),
                        Field("OzelGun", "Özel Gün (Evlilik/Doğum)", "date"),
                        Field("Not", "Müşteri Notu", "text")
                    }),
                    Module("sales", "Alış / Satış İşlemleri", "İşlem", "Ürün satışı, hurda bozumu, iade ve döviz işlemleri kayıt edilir.", new List<SafirFieldDefinition>
                    {
                        Field("IslemNo", "İşlem Numarası", "text", true),
                        Field("Musteri", "Müşteri Adı", "text", true),
                        Field("IslemTuru", "İşlem Türü", "select", true, "Perakende Satış", "Hurda Alış", "Toptan Satış", "İade", "Döviz Alış/Satış"),
                        Field("Urunler", "İşlem Gören Ürün/Ayar", "text", true),
                        Field("ToplamGram", "Toplam Gramaj", "text", true),
                        Field("Tutar", "Toplam Tutar", "money", true),
                        Field("OdemeTipi", "Ödeme Tipi", "select", true, "Nakit TL", "Kredi Kartı", "Havale/EFT", "Nakit Döviz", "Açık Hesap (Cari)"),
                        Field("Tarih", "İşlem Tarihi", "date", true)
                    }),
                    Module("cash", "Kasa", "Kasa Hareketi", "Mağaza içi masraflar, TL/Döviz/Altın kasa devirleri ve günlük mutabakat.", new List<SafirFieldDefinition>
                    {
                        Field("MakbuzNo", "Makbuz / Belge No", "text", true),
                        Field("Tarih", "İşlem Tarihi", "date", true),
                        Field("Tur", "Hareket Türü", "select", true, "Gelir (Tahsilat)", "Gider (Ödeme)", "Masraf", "Kasa Devir", "Sermaye Ekleme"),
                        Field("VarlikTipi", "Varlık Tipi", "select", true, "Türk Lirası", "Has Altın", "USD", "EUR"),
                        Field("Miktar", "Miktar / Tutar", "money", true),
                        Field("Aciklama", "İşlem Açıklaması", "text", true),
                        Field("Durum", "Durum", "select", false, "Onaylandı", "İptal Edildi")
                    }),
                    Module("reports", "Kuyum Raporları", "Rapor", "Gün sonu z-raporu, kasa özeti ve kar/zarar durumları (Sadece okunabilir).", new List<SafirFieldDefinition>
                    {
                        Field("RaporKodu", "Rapor Referansı", "text", true),
                        Field("RaporTuru", "Rapor Türü", "select", true, "Günlük Kasa Özeti", "Stok Gramaj Envanteri", "Müşteri Borçları (TL/Has)", "Personel Satış Performansı"),
                        Field("Baslangic", "Başlangıç Tarihi", "date", true),
                        Field("Bitis", "Bitiş Tarihi", "date", true),
                        Field("Durum", "Hazırlanma Durumu", "select", false, "Hazırlanıyor", "Tamamlandı", "Hata Oluştu")
                    })
                }
            };
        }

        /// <summary>
        /// Fills the given panel from top to bottom with a title, a subtitle, a button row and the
        /// browser frame. Its signature matches the Action&lt;StackPanel, DetailedSafirWindow&gt;
        /// that Module stores.
        /// </summary>
        private static void BuildHaremAltinView(StackPanel panel, DetailedSafirWindow window)
        {
            // Clearing first means a repeated call replaces the screen instead of appending a
            // second copy of every control.
            panel.Children.Clear();

            TextBlock title = new TextBlock
            {
                Text = "Canlı Altın ve Döviz Fiyat Takip Merkezi",
                FontSize = 22,
                FontWeight = FontWeights.Bold,
                Foreground = Brushes.White,
                Margin = new Thickness(0, 0, 0, 6)
            };
            panel.Children.Add(title);

            TextBlock subtitle = new TextBlock
            {
                Text = "Aşağıdaki entegre ekrandan canlı altın fiyatlarını takip edebilirsiniz. Harem Altın'ın kendi sitesini harici tarayıcınızda açmak için aşağıdaki butonu kullanabilirsiniz.",
                Foreground = new SolidColorBrush(Color.FromRgb(148, 163, 184)),
                Margin = new Thickness(0, 0, 0, 16),
                TextWrapping = TextWrapping.Wrap
            };
            panel.Children.Add(subtitle);

            // Butonlar paneli
            StackPanel buttonsPanel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 16) };

            // Sistem Tarayıcısında Aç butonu
            Button btnBrowser = new Button
            {
                Content = "🌐 Harem Altın'ı Harici Tarayıcıda (Chrome/Edge) Aç",
                Background = new SolidColorBrush(Color.FromRgb(245, 158, 11)),
                Foreground = Brushes.White,
                BorderThickness = new Thickness(0),
                Padding = new Thickness(16, 10, 16, 10),
                FontWeight = FontWeights.Bold,
                Cursor = Cursors.Hand,
                Margin = new Thickness(0, 0, 12, 0)
            };
            // One style string serves both buttons. The template swaps the default button chrome
            // for a Border with 6px rounded corners. It passes each button's own Background and
            // Padding through TemplateBinding, and it drops the opacity to 0.85 while the mouse is
            // over the button.
            string btnXaml = @"<Style xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='Button'>
                <Setter Property='Template'>
                    <Setter.Value>
                        <ControlTemplate TargetType='Button'>
                            <Border x:Name='bd' Background='{TemplateBinding Background}' CornerRadius='6' Padding='{TemplateBinding Padding}'>
                                <ContentPresenter HorizontalAlignment='Center' VerticalAlignment='Center'/>
                            </Border>
                            <ControlTemplate.Triggers>
                                <Trigger Property='IsMouseOver' Value='True'>
                                    <Setter TargetName='bd' Property='Opacity' Value='0.85'/>
                                </Trigger>
                            </ControlTemplate.Triggers>
                        </ControlTemplate>
                    </Setter.Value>
                </Setter>
            </Style>";
            // Parsing yields a new Style object, and the cast holds because the root element of
            // the markup is a Style.
            btnBrowser.Style = (Style)XamlReader.Parse(btnXaml);
            btnBrowser.Click += (s, e) => {
                // UseShellExecute = true lets the operating system open the address with its
                // default handler, whereas starting it as a program file would fail. Any failure
                // is shown in a message box instead of reaching the global error handler.
                try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = "https://www.haremaltin.com/", UseShellExecute = true }); } catch (Exception ex) { MessageBox.Show("Tarayıcı açılamadı: " + ex.Message); }
            };
            buttonsPanel.Children.Add(btnBrowser);

            // The row is added now, but it is the same object that receives the refresh button
            // later, so both buttons end up side by side above the browser.
            panel.Children.Add(buttonsPanel);

            // Gömülü Web Tarayıcı (WebBrowser)
            Border webBorder = new Border
            {
                BorderBrush = new SolidColorBrush(Color.FromRgb(30, 41, 59)),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Height = 580,
                Background = new SolidColorBrush(Color.FromRgb(15, 23, 42)),
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalAlignment = HorizontalAlignment.Stretch
            };

            // The variable is declared before the try so the refresh handler can capture it. If
            // construction throws, it stays null, and the refresh click then does nothing through
            // the null-conditional call.
            WebBrowser webBrowser = null;
            try
            {
                // Assigning Source starts navigation at once. Height 578 is the frame's 580 minus
                // its 1px border at top and bottom, so the browser fills the frame exactly.
                webBrowser = new WebBrowser
                {
                    Source = new Uri("https://altin.doviz.com/"),
                    Height = 578
                };
                
                // This runs after every completed navigation, so pages reached through links are
                // covered too, not only the first page.
                webBrowser.Navigated += (s, e) => {
                    try {
                        // Reflection reaches, by name, the non-public field that holds the
                        // underlying COM browser object. If that field does not exist on the
                        // running framework, GetField returns null and the step is skipped.
                        var axBrowserField = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (axBrowserField != null) {
                            var axBrowser = axBrowserField.GetValue(s);
                            if (axBrowser != null) {
                                // Setting Silent to true on the COM object suppresses its script
                                // error dialogs. The property is set late-bound because the object
                                // is only typed as object here.
                                axBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, axBrowser, new object[] { true });
                            }
                        }
                    } catch { } // js hatalarını sessize al
                };

                webBorder.Child = webBrowser;
            }
            catch (Exception ex)
            {
                // On failure, the message takes the browser's place inside the same frame, so the
                // layout keeps its 580px slot.
                TextBlock err = new TextBlock
                {
                    Text = "Tarayıcı yüklenemedi: " + ex.Message + "\nLütfen internet bağlantınızı veya Windows bileşenlerini kontrol edin.",
                    Foreground = Brushes.Red,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap
                };
                webBorder.Child = err;
            }

            // Yenile Butonu (Sitenin F5'i)
            Button btnRefresh = new Button
            {
                Content = "🔄 Entegre Ekranı Yenile",
                Background = new SolidColorBrush(Color.FromRgb(51, 65, 85)),
                Foreground = Brushes.White,
                BorderThickness = new Thickness(0),
                Padding = new Thickness(16, 10, 16, 10),
                FontWeight = FontWeights.Bold,
                Cursor = Cursors.Hand
            };
            // This button gets its own parsed copy of the same style, so both buttons share the
            // rounded, hover-dimming look.
            btnRefresh.Style = (Style)XamlReader.Parse(btnXaml);
            btnRefresh.Click += (s, e) => {
                // Errors from refreshing are discarded without any message.
                try { webBrowser?.Refresh(); } catch { }
            };
            
            buttonsPanel.Children.Add(btnRefresh);

            // The frame is added last, so it sits below the title, the subtitle and the button
            // row.
            panel.Children.Add(webBorder);
        }

        /// <summary>
        /// Title is reused as MetricLabel, and the hint text fills both Subtitle and WorkflowHint.
        /// customViewBuilder defaults to null for the ordinary field-based modules.
        /// </summary>
        private static SafirModuleDefinition Module(string key, string title, string singular, string hint, List<SafirFieldDefinition> fields, Action<StackPanel, DetailedSafirWindow> customViewBuilder = null)
        {
            return new SafirModuleDefinition
            {
                Key = key,
                Title = title,
                Subtitle = hint,
                SingularName = singular,
                MetricLabel = title,
                WorkflowHint = hint,
                Fields = fields,
                CustomViewBuilder = customViewBuilder
            };
        }

        private static SafirFieldDefinition Field(string key, string label, string type, bool required = false, params string[] options)
        {
            // Options is always a list, empty when no strings were passed. Width is 340 only when
            // the key equals "not" ignoring case, so the customers module's Not field gets 340
            // while keys such as Aciklama get 190.
            return new SafirFieldDefinition { Key = key, Label = label, Type = type, Required = required, Options = options != null ? new List<string>(options) : new List<string>(), Width = string.Equals(key, "not", StringComparison.OrdinalIgnoreCase) ? 340 : 190 };
        }
    }
}

/*
 * Builds the 3D content for one surface plot and exposes it to WPF bindings: a light group, and a
 * plot group holding axes, tick labels, a bounding box and, when data is present, a coloured
 * surface. A new instance shows an empty default plot with placeholder axis labels and -1 for
 * satellite, receiver and time tag. LoadSurfaceData later replaces both groups. CreatePlotModel
 * measures the data with GetBoundingBox, then CreateAxesModel and CreateSurfaceModel map data
 * coordinates linearly into the same unit cube centred on the origin, so the ticks line up with
 * the surface. The surface is coloured by normalised height through a gradient built from
 * PlotPalette.
 */
using HelixToolkit.Wpf;
using SurfacePlot.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace SurfacePlot.ViewModels
{
    public class SurfacePlotVM : System.ComponentModel.INotifyPropertyChanged
    {
        private Model3DGroup lightsModel;
        private Model3DGroup plotModel;
        private int satellite;
        private int receiver;
        private double timeTag;
        private string type;

        public Model3DGroup LightsModel
        {
            get
            {
                return lightsModel;
            }

            set
            {
                lightsModel = value;
                OnPropertyChanged("LightsModel");
            }
        }

        public Model3DGroup PlotModel
        {
            get
            {
                return plotModel;
            }

            set
            {
                plotModel = value;
                OnPropertyChanged("PlotModel");
            }
        }

        public int Satellite
        {
            get
            {
                return satellite;
            }

            set
            {
                satellite = value;
                OnPropertyChanged("Satellite");
            }
        }

        public int Receiver
        {
            get
            {
                return receiver;
            }

            set
            {
                receiver = value;
                OnPropertyChanged("Receiver");
            }
        }

        public double TimeTag
        {
            get
            {
                return timeTag;
            }

            set
            {
                timeTag = value;
                OnPropertyChanged("TimeTag");
            }
        }

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// This is an expression-bodied property, so each read builds a new group. The empty arrays
        /// are never measured, because the default plot uses a fixed box and needs only the three
        /// labels.
        /// </summary>
        private Model3DGroup DefaultModel =>
            CreateDefaultPlotModel(new SurfaceData
            {
                XLabel = "X-Axis",
                XValues = new double?[] { },
                YLabel = "Y-Axis",
                YValues = new double?[] { },
                ZLabel = "Z-Axis",
                ZValues = new double?[,] { }
            });

        public SurfacePlotVM(SurfacePlotType surfacePlotType)
        {
            LightsModel = CreateLightsModel();
            PlotModel = DefaultModel;
            Satellite = -1;
            Receiver = -1;
            TimeTag = -1;
            Type = surfacePlotType.ToString();
        }

        /// <summary>
        /// A null argument returns early and leaves the current lights and plot unchanged.
        /// </summary>
        public void LoadSurfaceData(SurfaceData surfaceData)
        {
            if (surfaceData == null)
            {
                return;
            }

            LightsModel = CreateLightsModel();

            List<double> zValueList;
            try
            {
                // Cast<double> unboxes each nullable entry, and a null entry throws
                // NullReferenceException. For example, a 2×3 grid with one missing height falls
                // back to the default plot, and so does an empty grid.
                zValueList = surfaceData.ZValues.Cast<double>().ToList();
            }
            catch (NullReferenceException)
            {
                zValueList = null;
            }
            if (zValueList != null && zValueList.Count > 0)
                PlotModel = CreatePlotModel(surfaceData);
            else
                PlotModel = DefaultModel;
        }

        /// <summary>
        /// The only light is a white ambient light, which lights every face evenly, so the surface
        /// shows the colours of its gradient material.
        /// </summary>
        private static Model3DGroup CreateLightsModel()
        {
            return new Model3DGroup
            {
                Children =
                                {
                                    new AmbientLight(Colors.White)
                                }
            };
        }

        private static Model3DGroup CreatePlotModel(SurfaceData surfaceData)
        {
            var dataBoundingBox = GetBoundingBox(surfaceData);
            // The render box is a unit cube from -0.5 to 0.5 on each axis, centred on the origin.
            var renderBoundingBox = new Rect3D(-0.5, -0.5, -0.5, 1, 1, 1);

            return new Model3DGroup
            {
                Children =
                                {
                                    CreateAxesModel(dataBoundingBox, renderBoundingBox, surfaceData),
                                    CreateSurfaceModel(dataBoundingBox, renderBoundingBox, surfaceData)
                                }
            };
        }

        private static Model3DGroup CreateDefaultPlotModel(SurfaceData surfaceData)
        {
            // The data box equals the render box, so Convert maps points unchanged and the ticks
            // run from -0.5 to 0.5.
            var dataBoundingBox = new Rect3D(-0.5, -0.5, -0.5, 1, 1, 1);
            var renderBoundingBox = new Rect3D(-0.5, -0.5, -0.5, 1, 1, 1);

            return new Model3DGroup
            {
                Children =
                                {
                                    CreateAxesModel(dataBoundingBox, renderBoundingBox, surfaceData)
                                }
            };
        }

        private static Model3DGroup CreateAxesModel(Rect3D dataBoundingBox, Rect3D renderBoundingBox, SurfaceData surfaceData)
        {
            // Steps from niceMin to niceMax in niceInterval steps and keeps only ticks inside
            // [min, max], rounded to two decimals. With niceMin 0, niceInterval 2 and niceMax 10,
            // data from 1 to 9 gives ticks 2, 4, 6 and 8.
            List<double> GetTickPositions(double min, double max)
            {
                var result = new List<double>();

                NiceScale.Calculate(min, max, 10, out _, out double niceInterval, out double niceMin, out double niceMax);
                // Repeated addition drifts, so the bounds are compared with a millionth of the
                // interval to spare and a tick at the data maximum stays.
                var drift = niceInterval * 1e-6;

                for (double tick = niceMin; tick <= niceMax + drift; tick += niceInterval)
                {
                    if (tick >= min - drift && tick <= max + drift)
                    {
                        result.Add(Math.Round(tick, 2));
                    }
                }

                return result;
            }

            // Data bounding box (data coordinates)
            var bbData = dataBoundingBox;

            // Rendering bounding box (size and position in rendering coordinates, plot center at [0, 0, 0])
            var bbRender = renderBoundingBox;

            // Axis and text creation parameter
            var lineWidth = 0.005;
            // Sizes are in render units, where the cube edge is 1, so a tick stub is 5% of an
            // edge. The tick length is also used as the text height.
            var tickSize = 0.05;
            var fontSize = tickSize;

            // x-axis min and max
            var xMin = bbData.X;
            var xMax = bbData.X + bbData.SizeX;
            var xCenter = (xMin + xMax) / 2;

            // y-axis min and max
            var yMin = bbData.Y;
            var yMax = bbData.Y + bbData.SizeY;
            var yCenter = (yMin + yMax) / 2;

            // z-axis min and max
            var zMin = bbData.Z;
            var zMax = bbData.Z + bbData.SizeZ;
            var zCenter = (zMin + zMax) / 2;

            var models = new Model3DGroup();
            var meshBuilder = new MeshBuilder();

            // Converts data coordinates to render coordinates  
            Point3D Convert(Point3D dataPoint)
            {
                // Each axis is mapped linearly. For data X from 2 to 9 (X 2, SizeX 7), x = 9 gives
                // (9 − 2) × (1 / 7) − 0.5 = 0.5, and x = 2 gives −0.5.
                double renderX = ((dataPoint.X - bbData.X) * (bbRender.SizeX / bbData.SizeX)) + bbRender.X;
                double renderY = ((dataPoint.Y - bbData.Y) * (bbRender.SizeY / bbData.SizeY)) + bbRender.Y;
                double renderZ = ((dataPoint.Z - bbData.Z) * (bbRender.SizeZ / bbData.SizeZ)) + bbRender.Z;

                return new Point3D(renderX, renderY, renderZ);
            }

            // x-ticks
            List<double> xTicks = GetTickPositions(xMin, xMax);
            xTicks.ForEach(x =>
            {
                // X ticks sit on the cube edge at yMin and zMin, with the stub pointing toward −Y.
                var pos = Convert(new Point3D(x, yMin, zMin));
                AddTextLabel(x.ToString(), pos, new Vector3D(0, -1, 0), new Vector3D(1, 0, 0));
            });
            AddAxisLabel(surfaceData.XLabel, Convert(new Point3D(xCenter, yMin, zMin)), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0));


            // y-ticks
            List<double> yTicks = GetTickPositions(yMin, yMax);
            yTicks.ForEach(y =>
            {
                // Y ticks sit on the edge at xMin and zMin, with the stub pointing toward −X.
                var pos = Convert(new Point3D(xMin, y, zMin));
                AddTextLabel(y.ToString(), pos, new Vector3D(-1, 0, 0), new Vector3D(0, 1, 0));
            });
            AddAxisLabel(surfaceData.YLabel, Convert(new Point3D(xMin, yCenter, zMin)), new Vector3D(0, 1, 0), new Vector3D(1, 0, 0));

            // z-ticks
            List<double> zTicks = GetTickPositions(zMin, zMax);
            zTicks.ForEach(z =>
            {
                // Z ticks sit on the vertical edge at xMin and yMax, with the stub pointing toward
                // −X.
                var pos = Convert(new Point3D(xMin, yMax, z));
                AddTextLabel(z.ToString(), pos, new Vector3D(-1, 0, 0), new Vector3D(0, 0, 1));
            });
            AddAxisLabel(surfaceData.ZLabel, Convert(new Point3D(xMin, yMax, zCenter)), new Vector3D(0, 0, 1), new Vector3D(1, 0, 0));

            //bounding box
            meshBuilder.AddBoundingBox(bbRender, lineWidth);
            // Tick cylinders from AddTextLabel and the box edges all go into this one meshBuilder,
            // which becomes a single black mesh here. Any stub added after this line would not be
            // drawn.
            models.Children.Add(new GeometryModel3D(meshBuilder.ToMesh(), Materials.Black));

            return models;

            // The label is centred beyond the stub, at tickSize × 1.5 plus half its length ×
            // fontSize. For "12.5" that is 0.075 + 0.1 = 0.175 along the tick direction, so longer
            // labels move further out and keep clear of the stub. The text reads along the tick
            // direction.
            void AddTextLabel(string label, Point3D pos, Vector3D tickDirection, Vector3D textUpDirection)
            {
                // tick on axis
                meshBuilder.AddCylinder(pos, pos + tickDirection * tickSize, lineWidth / 2, 32);

                // tick label
                models.Children.Add(TextCreator.CreateTextLabelModel3D(label, Brushes.Black, true, fontSize, pos + tickDirection * (tickSize * 1.5 + fontSize * label.Length / 2), tickDirection, textUpDirection));
            }

            // The title is moved against its up direction by tickSize × 1.5 + fontSize × 8 =
            // 0.475, a fixed distance whatever the length of the tick labels. For the x axis this
            // moves it toward −Y, beyond the x tick labels.
            void AddAxisLabel(string label, Point3D pos, Vector3D textDirection, Vector3D textUpDirection)
            {
                // axis title
                models.Children.Add(TextCreator.CreateTextLabelModel3D(label, Brushes.Black, true, fontSize, pos - textUpDirection * (tickSize * 1.5 + fontSize * 8), textDirection, textUpDirection));
            }
        }

        private static GeometryModel3D CreateSurfaceModel(Rect3D dataBoundingBox, Rect3D renderBoundingBox, SurfaceData surfaceData)
        {
            // The first dimension of ZValues pairs with YValues and the second with XValues.
            // YValues needs at least sizeY entries and XValues at least sizeX.
            int sizeY = surfaceData.ZValues.GetLength(0);
            int sizeX = surfaceData.ZValues.GetLength(1);
            var points = new Point3D[sizeY, sizeX];
            var textureCoordinates = new Point[sizeY, sizeX];

            // Converts data coordinate to render coordinate within different bounding boxes
            for (int iy = 0; iy < sizeY; iy++)
            {
                double? dataY = surfaceData.YValues[iy];
                // Nullable arithmetic carries a null y through to a null renderY, which becomes 0
                // below, the centre of the render box.
                double? renderY = (((dataY - dataBoundingBox.Y) / dataBoundingBox.SizeY) * renderBoundingBox.SizeY) + renderBoundingBox.Y;

                for (int ix = 0; ix < sizeX; ix++)
                {
                    double? dataX = surfaceData.XValues[ix];
                    double? renderX = (((dataX - dataBoundingBox.X) / dataBoundingBox.SizeX) * renderBoundingBox.SizeX) + renderBoundingBox.X;

                    double? dataZ = surfaceData.ZValues[iy, ix];
                    // normalizedZ lies in [0, 1] because the box comes from these same z values.
                    // For z from 10 to 30, z = 25 gives 0.75 and renderZ 0.25.
                    double? normalizedZ = (dataZ - dataBoundingBox.Z) / dataBoundingBox.SizeZ;
                    double? renderZ = (normalizedZ * renderBoundingBox.SizeZ) + renderBoundingBox.Z;

                    points[iy, ix] = new Point3D(renderX ?? 0, renderY ?? 0, renderZ ?? 0);
                    // Both texture coordinates take the normalised height, so each point sits on
                    // the brush's diagonal from (0, 0) to (1, 1). The lowest value takes the first
                    // palette stop and the highest takes the last.
                    textureCoordinates[iy, ix] = new Point(normalizedZ ?? 0, normalizedZ ?? 0);
                }
            }

            var meshBuilder = new MeshBuilder();
            meshBuilder.AddRectangularMesh(points, textureCoordinates);
            var mesh = meshBuilder.ToMesh();

            var surfaceMaterial = CreateRedBlueMaterial();

            // The back faces get the same material, so the surface keeps its colours when viewed
            // from below.
            return new GeometryModel3D(mesh, surfaceMaterial)
            {
                BackMaterial = surfaceMaterial
            };
        }

        private static Material CreateRedBlueMaterial()
        {
            // The brush runs along the diagonal from (0, 0) to (1, 1), which matches the texture
            // coordinates set in CreateSurfaceModel.
            var linearGradientBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1),
                ColorInterpolationMode = ColorInterpolationMode.SRgbLinearInterpolation
            };

            foreach (var gradientStop in PlotPalette.Colors)
            {
                linearGradientBrush.GradientStops.Add(gradientStop);
            }

            return MaterialHelper.CreateMaterial(linearGradientBrush, 100, 255, true);
        }

        /// <summary>
        /// LINQ Min and Max on nullable values skip nulls. If every entry is null they return null,
        /// which then falls back to 0. Example: x of 2, 5, 9 gives X = 2 and SizeX = 7. An axis
        /// holding a single value gets a size of 1 centred on it, so scaling never divides by 0.
        /// </summary>
        private static Rect3D GetBoundingBox(SurfaceData surfaceData)
        {
            var xMin = surfaceData.XValues.Min();
            var xRange = surfaceData.XValues.Max() - xMin;
            var yMin = surfaceData.YValues.Min();
            var yRange = surfaceData.YValues.Max() - yMin;
            // Cast<double> yields a non-nullable minimum here. It is only reached after
            // LoadSurfaceData has found no null heights.
            var zMin = surfaceData.ZValues.Cast<double>().Min();
            var zRange = surfaceData.ZValues.Cast<double>().Max() - zMin;
            var box = new Rect3D(xMin ?? 0, yMin ?? 0, zMin, xRange ?? 0, yRange ?? 0, zRange);
            // A zero width would make the scaling in Convert and CreateSurfaceModel divide by
            // zero, so a single value becomes a box of width 1 from v − 0.5 to v + 0.5.
            if (box.SizeX == 0) { box.X -= 0.5; box.SizeX = 1; }
            if (box.SizeY == 0) { box.Y -= 0.5; box.SizeY = 1; }
            if (box.SizeZ == 0) { box.Z -= 0.5; box.SizeZ = 1; }
            return box;
        }

        /// <summary>
        /// Every property setter raises this event with its own name, which keeps the bound 3D
        /// views and text current.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
